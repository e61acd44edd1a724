using System;

namespace DVProjectAssistant
{
    /// <summary>
    /// This class is for automatic Property events for the panel buttons
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SettingChangedEventArgs<T> : EventArgs
    {
        private T mValue;

        public SettingChangedEventArgs(T value)
        {
            mValue = value;
        }

        public T Value
        {
            get
            {
                return mValue;
            }
        }
    }
}
