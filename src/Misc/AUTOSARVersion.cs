/*
 * AUTOSAR major versions and detailed releases, each with None for no version.
 */
namespace DVProjectAssistant.Misc
{
    public enum AUTOSARVersion
    {
        None,
        ASR3,
        ASR4
    }

    public enum AUTOSARDetailedVersion
    {
        None,
        ASR_3_1_4,
        ASR_3_2_1,
        ASR_3_2_2,
        ASR_4_0_2
    }
}
