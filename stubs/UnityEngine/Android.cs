// Stand-in for the Unity engine's AndroidJavaClass/AndroidJavaObject: there is no Java VM here; each call the game
// makes to the phone is printed (the person at the Player answers it, see Engine.UnitySendMessage) and does nothing;
// a call that returns a value gives the default.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public void Call(string methodName, params object[] args)
        {
            Print(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Print(methodName, args);
            return default(ReturnType);
        }

        static void Print(string methodName, object[] args)
        {
            Console.WriteLine("[phone] asked: " + methodName + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a is string ? "\"" + a + "\"" : Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture))) + ")");
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject(fieldName);
            }
            return default(FieldType);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
