/*
 * Pairs one InputFile with a list of Identity objects; the list starts empty, and Identities
 * returns that same list, so callers add entries to it directly.
 */
using System.Collections.Generic;

namespace DVProjectAssistant.Forms.MultiConfig.Model
{
    public class IsoFrTp
    {
        private InputFile mInputFile;
        private List<Identity> mIdentities;

        public IsoFrTp(InputFile inputFile)
        {
            mInputFile = inputFile;
            mIdentities = new List<Identity>();
        }

        public InputFile File
        {
            get { return mInputFile; }
        }

        public List<Identity> Identities
        {
            get { return mIdentities; }
        }
    }
}
