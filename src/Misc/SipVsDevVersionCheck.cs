/*
 * Decides whether an RTE version and a DEV version form an allowed pair and builds text describing
 * the versions that would fit each. The constructor only stores the two raw strings; PerformCheck
 * parses them into Version objects, fills the display strings and four partner-version lookups,
 * and then walks a table keyed on RTE major and minor that sets ErrorFound or
 * UnsupportedDCFVersion. All output properties are null or false until PerformCheck has run.
 * IsSELROZORelease marks a set of DEV 3.1 versions that the table, SetVersionRTECorDEV and
 * SetVersionRTE_DEV_corDCF treat apart from other 3.1 versions.
 */
using System;

namespace DVProjectAssistant.Misc
{
    public class SipVsDevVersionCheck
    {
        #region Private Members Fields

        // Input Members
        private string mVerStringRTE;
        /// <summary>
        /// Raw input may use commas between parts; PerformCheck turns them into dots before
        /// parsing.
        /// </summary>
        private string mVerStringDEV;

        // General output
        private string mVersionDEVcorRTE;
        private string mVersionRTEcorDEV;
        private string mVersionRTE_DEV_corDCF;
        private string mVersionDEV_RTE_corDCF;

        // Output members
        private string mOfficialVerStringDEV;
        private string mOfficialVerStringRTE;
        /// <summary>
        /// Parsed with System.Version, so a missing third or fourth part reads as -1; the DEV
        /// Revision (fourth part) is read as the service pack number throughout.
        /// </summary>
        private Version mVersionRTE;
        private Version mVersionDEV;
        /// <summary>
        /// Only ever set to true; nothing in the class resets it.
        /// </summary>
        private bool mErrorFound;
        /// <summary>
        /// Set when RTE matches no entry in SetVersionDEVCorRTE; those are exactly the RTE versions
        /// that reach PerformCheck's final else, so this flag always comes with ErrorFound.
        /// </summary>
        private bool mUnsupportedRTEVersion;
        /// <summary>
        /// Set when DEV matches no entry in SetVersionRTECorDEV, for example 3.4 or any 4.x;
        /// PerformCheck does not read it.
        /// </summary>
        private bool mUnsupportedDEVVersion;
        /// <summary>
        /// Set only for RTE 2.17 with DEV 3.0 SP4 or SP5 and RTE 2.18 with SP5; these pairs pass
        /// the main check, so ErrorFound stays false.
        /// </summary>
        private bool mUnsupportedDCFVersion;

        #endregion // Private Members Fields

        #region Constructor

        /// <summary>
        /// Stores the strings without parsing, so a malformed string fails only when PerformCheck
        /// runs.
        /// </summary>
        public SipVsDevVersionCheck(string versionStringRte, string versionStringDev)
        {
            mVerStringRTE = versionStringRte;
            mVerStringDEV = versionStringDev;
        }

        #endregion // Constructor

        #region Public Property(ies)

        public bool ErrorFound
        {
            get { return mErrorFound; }
        }

        public bool UnsupportedRTEVersion
        {
            get { return mUnsupportedRTEVersion; }
        }

        public bool UnsupportedDEVVersion
        {
            get { return mUnsupportedDEVVersion; }
        }

        public bool UnsupportedDCFVersion
        {
            get { return mUnsupportedDCFVersion; }
        }

        public string VersionRTE
        {
            get { return mOfficialVerStringRTE; }
        }

        /// <summary>
        /// Formatted by SetVersionStrings, e.g. "3.0 (SP4)"; VersionRTE keeps major and minor only.
        /// </summary>
        public string VersionDEV
        {
            get { return mOfficialVerStringDEV; }
        }

        public string VersionDEVcorRTE
        {
            get { return mVersionDEVcorRTE; }
        }

        public string VersionRTEcorDEV
        {
            get { return mVersionRTEcorDEV; }
        }

        public string VersionRTE_DEV_corDCF
        {
            get { return mVersionRTE_DEV_corDCF; }
        }

        public string VersionDEV_RTE_corDCF
        {
            get { return mVersionDEV_RTE_corDCF; }
        }

        #endregion // Public Property(ies)

        #region Private static function

        private static bool IsSELROZORelease(Version verDev)
        {
            // SELROZO releases:                 (Analysis with ga_IsSELROZORelease)
            //   3.1.0.1-3.1.0.4
            //   3.1.1.1-3.1.1.12
            //   3.1.2.1-3.1.2.14

            if ((verDev.Major != 3) || (verDev.Minor != 1))
                return false;

            if (((verDev.Revision == 0) && (verDev.Build > 4))
                || ((verDev.Revision == 1) && (verDev.Build > 12))
                || ((verDev.Revision == 2) && (verDev.Build > 14))
                || (verDev.Revision > 2))
            {
                return false;
            }

            return true;
        }

        #endregion // Private function

        #region Public Functions

        /// <summary>
        /// Must run before any output property means anything. A null input throws at Replace and a
        /// string Version cannot parse throws too, leaving the outputs unset; the comma replacement
        /// lets "2,17,0,0" parse as 2.17.0.0.
        /// </summary>
        public void PerformCheck()
        {
            // Initialize versions
            mVersionRTE = new Version(mVerStringRTE.Replace(",", "."));
            mVersionDEV = new Version(mVerStringDEV.Replace(",", "."));

            // Setting version strings
            SetVersionStrings();

            // Setting compatibility couples
            SetVersionDEVCorRTE();
            // All four lookups run before the pair table and its early returns, so the texts are
            // available to show even when ErrorFound ends up true.
            SetVersionRTECorDEV();
            SetVersionRTE_DEV_corDCF();
            SetVersionDEV_RTE_corDCF();

            // Write RTE: 2.13
            // Write SIP: 3.0
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 13))
            {
                if ((mVersionDEV.Major != 3)
                    || (mVersionDEV.Minor != 0)
                    || (mVersionDEV.Revision != 0))
                {
                    mErrorFound = true;
                    return;
                }
            }

            // Write RTE: 2.14
            // Write SIP: 3.0 SP1
            else if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 14))
            {
                if ((mVersionDEV.Major != 3)
                    || (mVersionDEV.Minor != 0)
                    || (mVersionDEV.Revision != 1))
                {
                    mErrorFound = true;
                    return;
                }
            }
            // Write RTE: 2.15
            // Write SIP: 3.0 SP1
            else if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 15))
            {
                // RTE 2.15 accepts exactly the same DEV as 2.14.
                if ((mVersionDEV.Major != 3)
                    || (mVersionDEV.Minor != 0)
                    || (mVersionDEV.Revision != 1))
                {
                    mErrorFound = true;
                    return;
                }
            }
            // Write RTE: 2.16
            // Write SIP: 3.0 SP2
            else if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 16))
            {
                if ((mVersionDEV.Major != 3)
                    || (mVersionDEV.Minor != 0)
                    || (mVersionDEV.Revision != 2))
                {
                    mErrorFound = true;
                    return;
                }
            }
            // Write RTE: 2.17
            // Write SIP: 3.0 SP3 or 3.0 SP4 or 3.0 SP5
            else if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 17))
            {
                // Three service packs are accepted here; the next test then separates SP3, which
                // passes outright, from SP4 and SP5.
                if ((mVersionDEV.Major != 3)
                    || (mVersionDEV.Minor != 0)
                    || ((mVersionDEV.Revision != 3) && (mVersionDEV.Revision != 4) && (mVersionDEV.Revision != 5)))
                {
                    mErrorFound = true;
                    return;
                }

                // if DEV=3.0 + SP=4 or SP=5 + RTE=2.17
                // we cannot use DCF exports with NKTB+, so they support creation
                // unsupported DCF export in NKTB+
                if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 0)
                    && ((mVersionDEV.Revision == 4) || (mVersionDEV.Revision == 5)))
                {
                    mUnsupportedDCFVersion = true;
                    return;
                }
            }
            // Write RTE: 2.18
            // Write SIP: 3.0 SP4 or 3.0 SP5
            else if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 18))
            {
                if ((mVersionDEV.Major != 3)
                    || (mVersionDEV.Minor != 0)
                    || ((mVersionDEV.Revision != 4) && (mVersionDEV.Revision != 5)))
                {
                    mErrorFound = true;
                    return;
                }

                // if DEV=3.0 + SP=5 + RTE=2.18
                // we cannot use DCF exports with NKTB+, so they support creation
                // unsupported DCF export in NKTB+
                if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 0)
                    && (mVersionDEV.Revision == 5))
                {
                    // SP4 passes with no flag; SP5 passes with the DCF flag, as for RTE 2.17.
                    mUnsupportedDCFVersion = true;
                    return;
                }
            }
            // Write RTE: 2.19
            // Write SIP: 3.0 SP5
            else if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 19))
            {
                // Only SP5 passes for RTE 2.19, and here it gets no DCF flag.
                if ((mVersionDEV.Major != 3)
                    || (mVersionDEV.Minor != 0)
                    || (mVersionDEV.Revision != 5))
                {
                    mErrorFound = true;
                    return;
                }
            }
            // Write RTE: 2.20
            // Write SIP: 3.1 or 3.2 
            else if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 20))
            {
                // not SELROZO
                // version 3.1 or 3.2
                if (IsSELROZORelease(mVersionDEV)
                    || (mVersionDEV.Major != 3)
                    || ((mVersionDEV.Minor != 1) && (mVersionDEV.Minor != 2)))
                {
                    // The SELROZO test comes first because those releases are themselves 3.1 and
                    // would otherwise satisfy the minor check.
                    mErrorFound = true;
                    return;
                }
            }
            // Write RTE: 2.21
            // Write SIP: 3.2
            else if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 21))
            {
                // not SELROZO
                // version 3.2
                if (IsSELROZORelease(mVersionDEV)
                    || (mVersionDEV.Major != 3)
                    || (mVersionDEV.Minor != 2))
                {
                    mErrorFound = true;
                    return;
                }
            }
            // Write RTE: 2.22
            // Write SIP: 3.3
            else if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 22))
            {
                // not SELROZO
                // version 3.3
                if (IsSELROZORelease(mVersionDEV)
                    || (mVersionDEV.Major != 3)
                    || (mVersionDEV.Minor != 3))
                {
                    // No RTE branch accepts DEV 3.4: RTE 2.22 wants 3.3 and 2.23 wants 3.5.
                    mErrorFound = true;
                    return;
                }
            }
            // Write RTE: 2.23
            // Write SIP: 3.5
            else if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 23))
            {
                // not SELROZO
                // version 3.5
                if (IsSELROZORelease(mVersionDEV)
                    || (mVersionDEV.Major != 3)
                    || (mVersionDEV.Minor != 5))
                {
                    mErrorFound = true;
                    return;
                }
            }
            // Write RTE: 2.24
            // Write SIP: 3.6
            else if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 24))
            {
                // not SELROZO
                // version 3.6
                if (IsSELROZORelease(mVersionDEV)
                    || (mVersionDEV.Major != 3)
                    || (mVersionDEV.Minor != 6))
                {
                    mErrorFound = true;
                    return;
                }
            }
            // Write RTE: 2.25 or higher
            // Write SIP: 3.7
            else if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor >= 25))
            {
                // not SELROZO
                // version 3.7
                if (IsSELROZORelease(mVersionDEV)
                    || (mVersionDEV.Major != 3)
                    || (mVersionDEV.Minor != 7))
                {
                    // Minor >= 25 makes every later 2.x RTE, e.g. 2.30, require DEV 3.7, matching
                    // the catch-all lines in the two RTE lookups.
                    mErrorFound = true;
                    return;
                }
            }
            else if ((mVersionRTE.Major == 3) && (mVersionRTE.Minor == 0))
            {
                // 1.11.23.0 - VPM3.8056
                // RTE 3.0 + DEV prior 3.1 => internal error
                // unsupported version with previous version
                if (!IsSELROZORelease(mVersionDEV))
                {
                    mErrorFound = true;
                    return;
                }
            }
            else
            {
                // RTE not in list
                mErrorFound = true;
            }
        }

        private void SetVersionStrings()
        {
            string revision = string.Empty;

            if (mVersionDEV.Revision == 1)
            {
                revision = " (SP1)";
            }
            else if (mVersionDEV.Revision == 2)
            {
                revision = " (SP2)";
            }
            else if (mVersionDEV.Revision == 3)
            {
                revision = " (SP3)";
            }
            else if (mVersionDEV.Revision == 4)
            {
                revision = " (SP4)";
            }
            else if (mVersionDEV.Revision == 5)
            {
                revision = " (SP5)";
            }
            mOfficialVerStringDEV = mVersionDEV.Major + "." + mVersionDEV.Minor + revision;
            mOfficialVerStringRTE = mVersionRTE.Major + "." + mVersionRTE.Minor;
        }


        /// <summary>
        /// Lines are tried top to bottom and the first match returns; the &gt;= 25 line catches
        /// every later 2.x minor.
        /// </summary>
        private void SetVersionDEVCorRTE()
        {
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 13)) { mVersionDEVcorRTE = "3.0"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 14)) { mVersionDEVcorRTE = "3.0 (SP1)"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 15)) { mVersionDEVcorRTE = "3.0 (SP1)"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 16)) { mVersionDEVcorRTE = "3.0 (SP2)"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 17)) { mVersionDEVcorRTE = "3.0 (SP3) or 3.0 (SP4) or 3.0 (SP5)"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 18)) { mVersionDEVcorRTE = "3.0 (SP4) or 3.0 (SP5)"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 19)) { mVersionDEVcorRTE = "3.0 (SP5)"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 20)) { mVersionDEVcorRTE = "3.1 or 3.2"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 21)) { mVersionDEVcorRTE = "3.2"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 22)) { mVersionDEVcorRTE = "3.3"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 23)) { mVersionDEVcorRTE = "3.5"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 24)) { mVersionDEVcorRTE = "3.6"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor >= 25)) { mVersionDEVcorRTE = "3.7"; return; }
            if ((mVersionRTE.Major == 3) && (mVersionRTE.Minor == 0)) { mVersionDEVcorRTE = "3.1 or 3.1 (SP1) or 3.1 (SP2)"; return; }

            // Reached only when no line matched, leaving mVersionDEVcorRTE null.
            mUnsupportedRTEVersion = true;
        }


        /// <summary>
        /// Text naming the RTE versions that fit this DEV. The SELROZO test must precede the 3.1
        /// line, or those releases would report "2.20" instead of "3.0".
        /// </summary>
        private void SetVersionRTECorDEV()
        {
            if (IsSELROZORelease(mVersionDEV)) { mVersionRTEcorDEV = "3.0"; return; }
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 0) && (mVersionDEV.Revision == 0)) { mVersionRTEcorDEV = "2.13"; return; }
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 0) && (mVersionDEV.Revision == 1)) { mVersionRTEcorDEV = "2.14 or 2.15"; return; }
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 0) && (mVersionDEV.Revision == 2)) { mVersionRTEcorDEV = "2.16"; return; }
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 0) && (mVersionDEV.Revision == 3)) { mVersionRTEcorDEV = "2.17"; return; }
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 0) && (mVersionDEV.Revision == 4)) { mVersionRTEcorDEV = "2.17 or 2.18"; return; }
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 0) && (mVersionDEV.Revision == 5)) { mVersionRTEcorDEV = "2.17 or 2.18 or 2.19"; return; }
            // Any 3.1 not caught as SELROZO above lands here, whatever its build and revision.
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 1)) { mVersionRTEcorDEV = "2.20"; return; }
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 2)) { mVersionRTEcorDEV = "2.20 or 2.21"; return; }
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 3)) { mVersionRTEcorDEV = "2.22"; return; }
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 5)) { mVersionRTEcorDEV = "2.23"; return; }
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 6)) { mVersionRTEcorDEV = "2.24"; return; }
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 7)) { mVersionRTEcorDEV = "2.x (2.25 or higher)"; return; }

            // DEV 3.4 has no line, so it ends here with mVersionRTEcorDEV left null.
            mUnsupportedDEVVersion = true;
        }


        /// <summary>
        /// Uses the same DEV order as SetVersionRTECorDEV but keeps a single RTE for DEV 3.0 SP4,
        /// SP5 and 3.2, the last of the ones listed there; DEV 3.0 SP1 still names both 2.14 and
        /// 2.15.
        /// </summary>
        private void SetVersionRTE_DEV_corDCF()
        {
            if (IsSELROZORelease(mVersionDEV)) { mVersionRTE_DEV_corDCF = "3.0"; return; }
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 0) && (mVersionDEV.Revision == 0)) { mVersionRTE_DEV_corDCF = "2.13"; return; }
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 0) && (mVersionDEV.Revision == 1)) { mVersionRTE_DEV_corDCF = "2.14 or 2.15"; return; }
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 0) && (mVersionDEV.Revision == 2)) { mVersionRTE_DEV_corDCF = "2.16"; return; }
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 0) && (mVersionDEV.Revision == 3)) { mVersionRTE_DEV_corDCF = "2.17"; return; }
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 0) && (mVersionDEV.Revision == 4)) { mVersionRTE_DEV_corDCF = "2.18"; return; }
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 0) && (mVersionDEV.Revision == 5)) { mVersionRTE_DEV_corDCF = "2.19"; return; }
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 1)) { mVersionRTE_DEV_corDCF = "2.20"; return; }
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 2)) { mVersionRTE_DEV_corDCF = "2.21"; return; }
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 3)) { mVersionRTE_DEV_corDCF = "2.22"; return; }
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 5)) { mVersionRTE_DEV_corDCF = "2.23"; return; }
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 6)) { mVersionRTE_DEV_corDCF = "2.24"; return; }
            // An unmatched DEV sets no flag here; the field just stays null.
            if ((mVersionDEV.Major == 3) && (mVersionDEV.Minor == 7)) { mVersionRTE_DEV_corDCF = "2.x (2.25 or higher)"; return; }
        }


        /// <summary>
        /// Mirrors SetVersionDEVCorRTE by RTE, but for RTE 2.17 and 2.18 names only the oldest
        /// service pack that the pair table accepts, SP3 and SP4.
        /// </summary>
        private void SetVersionDEV_RTE_corDCF()
        {
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 13)) { mVersionDEV_RTE_corDCF = "3.0"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 14)) { mVersionDEV_RTE_corDCF = "3.0 (SP1)"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 15)) { mVersionDEV_RTE_corDCF = "3.0 (SP1)"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 16)) { mVersionDEV_RTE_corDCF = "3.0 (SP2)"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 17)) { mVersionDEV_RTE_corDCF = "3.0 (SP3)"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 18)) { mVersionDEV_RTE_corDCF = "3.0 (SP4)"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 19)) { mVersionDEV_RTE_corDCF = "3.0 (SP5)"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 20)) { mVersionDEV_RTE_corDCF = "3.1"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 21)) { mVersionDEV_RTE_corDCF = "3.2"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 22)) { mVersionDEV_RTE_corDCF = "3.3"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 23)) { mVersionDEV_RTE_corDCF = "3.5"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor == 24)) { mVersionDEV_RTE_corDCF = "3.6"; return; }
            if ((mVersionRTE.Major == 2) && (mVersionRTE.Minor >= 25)) { mVersionDEV_RTE_corDCF = "3.7"; return; }
            // The last line sets the same text as the other lookup; an unmatched RTE sets no flag
            // and leaves the field null.
            if ((mVersionRTE.Major == 3) && (mVersionRTE.Minor == 0)) { mVersionDEV_RTE_corDCF = "3.1 or 3.1 (SP1) or 3.1 (SP2)"; }
        }

        #endregion // Public functions
    }
}
