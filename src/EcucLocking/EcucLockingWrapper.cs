/*
 * Declares the managed entry points into the native EcucLocking.dll. InitPL takes a tool type and
 * an activate flag. CreatePLHandle takes a file path, three function pointers and a timeout, and
 * returns a numeric handle. The other calls take that handle to delete it, try to allocate, query
 * the project state or fetch the normalized file path. The enums carry the int values passed to or
 * returned by the native side.
 */
using System;
using System.Runtime.InteropServices;

namespace DVProjectAssistant.EcucLocking
{
    internal class EcucLockingWrapper
    {
        /// <summary>
        /// Passed to InitPL as a plain int, so each member's number must match the native value.
        /// </summary>
        public enum PLToolType : int
        {
            kTTUndef = 0,
            kTTDaVinciCfg = 1,
            kTTDaVinciDev = 2,
            kTTGENy = 3,
            kTTAnotherVectorTool = 255
        };

        /// <summary>
        /// Returned by AllocatePL; zero signals an invalid handle rather than a lock outcome.
        /// </summary>
        public enum PLAllocateResult : int
        {
            kARInvalidHandle = 0,
            kARGotTheLock = 1,
            kARRequesting = 2,
            kARNonVectorLocked = 3
        }

        public enum PLProjectState : int
        {
            kPSInvalidHandle = 0,
            kPSReadOnly = 1,
            kPSReadWrite = 2            
        }

        [DllImport("EcucLocking.dll",
            CharSet = CharSet.Unicode, EntryPoint = "InitPL")]
        public static extern Int32 InitPL(PLToolType toolType, [MarshalAs(UnmanagedType.Bool)]Boolean activate);

        [DllImport("EcucLocking.dll",
            CharSet = CharSet.Unicode, EntryPoint = "CreatePLHandle")]
        public static extern UInt32 CreatePLHandle(String ecucFile, IntPtr valuesChangedCallback, 
                                IntPtr responseCallback, IntPtr timeoutCallback, Int32 timeout);

        [DllImport("EcucLocking.dll",
            CharSet = CharSet.Unicode, EntryPoint = "DeletePLHandle")]
        public static extern void DeletePLHandle(UInt32 handle);

        [DllImport("EcucLocking.dll",
            CharSet = CharSet.Unicode, EntryPoint = "AllocatePL")]
        public static extern PLAllocateResult AllocatePL(UInt32 handle);

        [DllImport("EcucLocking.dll",
            CharSet = CharSet.Unicode, EntryPoint = "GetPLProjectState")]
        public static extern PLProjectState GetPLProjectState(UInt32 handle);

        /// <summary>
        /// The result is a raw pointer, not a marshaled string; the caller must convert it itself.
        /// </summary>
        [DllImport("EcucLocking.dll",
            CharSet = CharSet.Unicode, EntryPoint = "GetPLEcucFileNormalized")]
        public static extern IntPtr GetPLEcucFileNormalized(UInt32 handle);
    }
}
