// Stand-in for Firebase.Analytics: events are printed and the recent ones kept for tests.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public Parameter(string name, long value) : this(name, (object)value) { }

        public Parameter(string name, string value) : this(name, (object)value) { }

        public Parameter(string name, double value) : this(name, (object)value) { }

        private Parameter(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }

        public override string ToString()
        {
            return Name + "=" + System.Convert.ToString(Value, CultureInfo.InvariantCulture);
        }
    }

    public static class FirebaseAnalytics
    {
        private const int Kept = 100;

        /// The last events logged, oldest first, as printed: "NAME {a=1, b=x}".
        public static readonly List<string> LoggedEvents = new List<string>();

        /// <summary>
        /// Unlike the real SDK, nothing reaches Firebase: the text goes to the console and
        /// LoggedEvents, which drops its oldest past 100.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            string text = name + " {" + string.Join(", ", parameters.Select(p => p.ToString())) + "}";
            LoggedEvents.Add(text);
            if (LoggedEvents.Count > Kept) LoggedEvents.RemoveAt(0);
            Debug.Log("Firebase event: " + text);
        }
    }
}
