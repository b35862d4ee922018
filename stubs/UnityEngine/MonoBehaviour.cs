// Stand-in for UnityEngine.MonoBehaviour (the Unity engine): a script. Its messages (Awake,
// OnEnable, OnDisable, Start, Update, and those sent by name) are found by name, public or not.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        internal static List<MonoBehaviour> mlAll = new List<MonoBehaviour>();
        private bool mbStarted;

        internal void Awaken()
        {
            // Unity's serializer gives a public list or array field an empty one
            foreach (FieldInfo pField in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type pType = pField.FieldType;
                if (pField.GetValue(this) != null)
                    continue;
                if (pType.IsArray)
                    pField.SetValue(this, Array.CreateInstance(pType.GetElementType(), 0));
                else if (pType.IsGenericType && pType.GetGenericTypeDefinition() == typeof(List<>))
                    pField.SetValue(this, Activator.CreateInstance(pType));
            }
            mlAll.Add(this);
            Send("Awake");
            if (this && gameObject.activeInHierarchy)
                Send("OnEnable");
        }

        internal void Send(string sMessage)
        {
            MethodInfo pMethod = GetType().GetMethod(sMessage,
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (pMethod != null)
                pMethod.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal void Tick()
        {
            if (!mbStarted)
            {
                mbStarted = true;
                Send("Start");
            }
            if (this && gameObject.activeInHierarchy)
                Send("Update");
        }
    }
}
