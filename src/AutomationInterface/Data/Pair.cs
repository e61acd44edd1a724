/*
 * Holds two values of possibly different types, set once by the constructor and read afterwards
 * through First and Second.
 */
namespace DVProjectAssistant.AutomationInterface.Data
{
    public class Pair<T1, T2>
    {
        private T1 mFirst;
        private T2 mSecond;

        public Pair(T1 first, T2 second)
        {
            mFirst = first;
            mSecond = second;
        }

        public T1 First
        {
            get { return mFirst; }
        }

        public T2 Second
        {
            get { return mSecond; }
        }
    }
}
