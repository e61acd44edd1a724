/*
 * Picks the performer object that carries out the steps for a chosen procedure kind.
 */
namespace DVProjectAssistant.PerformSteps
{
    public class PerformFactory
    {
        /// <summary>
        /// Each call returns a new performer instance. Any Procedure value without a case yields
        /// null, so callers must check the result before using it.
        /// </summary>
        public static IPerformSteps GetPerformer(Procedure proc)
        {
            switch (proc)
            {
                case Procedure.Create:
                    return new PerformerCreate();
                case Procedure.Edit:
                    return new PerformerEdit();
                case Procedure.Update:
                    return new PerformerUpdate();
                case Procedure.CreateOutOfExisting:
                    return new PerformerCreateOutOfExisting();
                default:
                    return null;
            }
        }
    }


}
