/*
 * Declares the SIP environment settings; controller, derivative, compiler and the FBL flag each
 * have a change event, while SIPType has none.
 */
namespace DVProjectAssistant.DataModel
{
    /// <summary>
    /// The SIP environment: controller, derivative, compiler and SIP kind.
    /// </summary>
    public interface ISecEnvironment
    {
        event StringSettingChangedHandler ControllerChanged;
        event StringSettingChangedHandler CompilerChanged;
        event StringSettingChangedHandler DerivativeChanged;
        event BoolSettingChangedHandler ConsiderSIPAsFBLChanged;
        string Controller { get; set; }
        string Derivative { get; set; }
        string Compiler { get; set; }
        SIPType SIPType { get; set; }
        bool ConsiderSIPAsFBL { get; set; }
    }
}
