/*
 * Releases references when a Unity object derived from this class is destroyed. OnDestroy reflects
 * over the instance fields of the runtime type and empties every field that holds an IList or
 * IDictionary. It then sets every field whose type is not primitive, strings included, to null.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Reflection;
using System.Collections.Generic;

public class BaseMonoBehaviour : MonoBehaviour {

    void OnDestroy()
    {
        // Fields are read from the runtime type, so fields declared in subclasses are included.
        FieldInfo[] fieldInfos = GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        foreach (FieldInfo fieldInfo in fieldInfos)
        {
            Type fieldType = fieldInfo.FieldType;
            if (typeof(IList).IsAssignableFrom(fieldType))
            {
                IList value = fieldInfo.GetValue(this) as IList;
                if (value != null)
                {
                    // Clearing empties the collection itself, so any other object holding the same
                    // list or dictionary sees it empty too.
                    value.Clear();
                }
            }
            if (typeof(IDictionary).IsAssignableFrom(fieldType))
            {
                IDictionary value = fieldInfo.GetValue(this) as IDictionary;
                if (value != null)
                {
                    value.Clear();
                }
            }
            if (!fieldType.IsPrimitive)
            {
                fieldInfo.SetValue(this, null);
            }
            
        }
    }

}
