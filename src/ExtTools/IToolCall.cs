namespace DVProjectAssistant.ExtTools
{
    /// <summary>
    /// A tool that a procedure step calls: the initial and update configuration tools and the
    /// Developer workspace creation and update.
    /// </summary>
    public interface IToolCall
    {
        ReturnType Call(ECUType type, string[] ecuexs, params string[] args);

        void LogSequence();
    }
}
