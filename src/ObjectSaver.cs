using UnityEngine;
using System;
using System.Reflection;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// With saveOnlySavable set, only [Savable] members are stored. [Savable(false)] excludes a member
/// even when everything is being saved.
/// </summary>
public class SavableAttribute : Attribute {
    public bool toSave = true;
    public SavableAttribute(bool toSave = true) { this.toSave = toSave; }
}

public class ObjectSaver {
    public static ObjectSaver instance;
    /// <summary>
    /// Depth bound for nested serializable objects. Deeper levels are dropped, and a warning is
    /// logged only when isDebuge is set.
    /// </summary>
    private uint recursionLimit = 1000;
    private uint recursionLevel = 0;

    public bool saveOnlySavable = false;
    public bool fieldsOnly = false;

    public static bool isDebuge=false;

    public Dictionary<GameObject, List<ValueReference>> objectDict; //a dictionary with <GameObject> keys whose values are ValueReferences to the properties in the object

    public ObjectSaver(uint recursionLimit = 1000) {
        this.recursionLimit = recursionLimit;
    }
    //for ValueReference:
    //  http://stackoverflow.com/a/1699145
    //  http://stackoverflow.com/q/4123722

    /*  Using GetFields and GetProperties,
     *  store references to the gameObject's component's values in a
     *  Dictionary <All-gameObject> { <gameObject> : List <ValueReference> { ValueReferences to object's properties }
     *  as "key : value" where the value can be one of type int, float, bool, Vector3, Quaternion, and Color
     *
     * Unless GetFields or GetProperties includes your values, this won't work, so use public and [SerializableAttribute]
     */
    public void SaveObjectProperties(GameObject gameObject, bool saveChildren = false, bool saveOnlySavable = false, bool fieldsOnly = false,string componentType="") {
        // These flags are kept on the instance because StoreValueReferences reads them, and they
        // persist into later calls.
        this.saveOnlySavable = saveOnlySavable; this.fieldsOnly = fieldsOnly;

        if (objectDict == null)
            objectDict = new Dictionary<GameObject,List<ValueReference>>();

        // The first call for a GameObject captures the references. Later calls only re-read values
        // through Resave and ignore saveChildren, componentType and the flags.
        if (!objectDict.ContainsKey(gameObject)) {

            objectDict.Add(gameObject, new List<ValueReference>()); //add new GameObject to the dictionary

            // With saveChildren, components of inactive children are included too, and all of them
            // are filed under the root's key.
            Component[] components = saveChildren ? gameObject.GetComponentsInChildren(typeof(Component),true) : gameObject.GetComponents(typeof(Component)); //components; This will do it for children, too
            foreach (var component in components) { //loop thru components
                // An empty componentType takes every component. Otherwise it must equal the full
                // type name, such as "UnityEngine.Light".
                if (componentType == string.Empty)
                    StoreValueReferences(component, component as Component, string.Empty, objectDict[gameObject]);
                else
                {
                    if (component.GetType().ToString() == componentType)
                    {
                        StoreValueReferences(component, component as Component, string.Empty, objectDict[gameObject]);
                    }
                }

                if (component is CharacterController && isDebuge)
                    Debug.LogWarning("Skin Width is inaccessible by script and was not saved. ");
            }
        }
        else {
            foreach (var valueRef in objectDict[gameObject]) {
                valueRef.Resave();
            }
        }
    }

    //Applies values from the objectDict
    public void LoadObjectProperties(GameObject gameObject, bool gameToEditor = false) {
        if (objectDict == null) {
            if (isDebuge)
                Debug.LogWarning("Nothing exists in this ObjectSaver's dictionary");
            return;
        }

        // A missing dictionary or key only logs, and nothing is applied.
        if (!objectDict.ContainsKey(gameObject)) {
            if (isDebuge)
                Debug.LogWarning(string.Format("{0} does not exist in this ObjectSaver's dictionary", gameObject.name));
            return;
        }
        foreach (var valueRef in objectDict[gameObject]) {
            valueRef.SetValue(gameToEditor);
        }
    }

    //Component values as ValueReferences
    //You only need pass Component as a Component, because when it recurses it will be guaranteed to be an Object

    private void StoreValueReferences(object o, Component component, string pathToObject, List<ValueReference> objectList, uint currentRecursionLevel = 0) {
        if (currentRecursionLevel > recursionLimit) {
            if (isDebuge)
                Debug.LogWarning(string.Format("Maximum recursion-level of {0} reached at {1}", recursionLimit, o.ToString()));
            return;
        }
        // Default GetFields and GetProperties return public members only, and fields are handled
        // before properties.
        foreach (MemberInfo member in o.GetType().GetFields().Cast<MemberInfo>().Concat(o.GetType().GetProperties().Cast<MemberInfo>())) { //get all Properties and Fields of each Component
            FieldInfo field = member as FieldInfo;
            PropertyInfo property = member as PropertyInfo;

            bool isField = field != null;
            bool isProperty = property != null;
            var Attributes = member.GetCustomAttributes(false).Select(attr => attr.GetType()); //will return NonSerialized only if declared BOTH [SerializableAttribute] AND [NonSerializedAttribute]

            var attributes = member.GetCustomAttributes(false);

            if ((isProperty && fieldsOnly)) { continue; } //don't give Properties if told to Ignore Properties
            // Fields must be public and non-static. Properties need both a getter and a setter so
            // the value can be written back.
            if (isField && field.IsPublic && !field.IsStatic || isProperty && property.CanRead && property.CanWrite) {//check if field/property is serializable; When true: DO work.
                if (!Attributes.Contains(typeof(System.NonSerializedAttribute)) && !Attributes.Contains(typeof(HideInInspector))) { //do not store the path to the property yet as we are still checking if it is an Object (we don't need to save this value object itself as we will recursively be applying values in object and it's children)
                    if ((isField && field.FieldType.IsClass && field.FieldType.GetCustomAttributes(typeof(System.SerializableAttribute), false).Length > 0 //if field type is class (e.g. GUIStyle) and has a serializable attribute, it's an object
                        || (isProperty && property.PropertyType.IsClass && property.PropertyType.GetCustomAttributes(typeof(System.SerializableAttribute), false).Length > 0))) { //if property type is class (e.g. GUIStyle) and has a serializable attribute, it's an object
                        // Null references are skipped. Each level appends "Name/" to the path,
                        // e.g. "style/" and then "style/normal/".
                        if ((isField && field.GetValue(o) != null)) {
                            StoreValueReferences(field.GetValue(o), component, pathToObject + member.Name + "/", objectList, currentRecursionLevel + 1); //recurse through object's properties
                        }
                        else if ((isProperty && property.GetValue(o, null) != null)) {
                            StoreValueReferences(property.GetValue(o, null), component, pathToObject + member.Name + "/", objectList, currentRecursionLevel + 1);
                        }
                    }
                    else if ((isField && field.FieldType.IsValueType) || (isProperty && property.PropertyType.IsValueType)) { //if its a Value Type like int or a Struct like Vector3
                        // A SavableAttribute overrides the default taken from saveOnlySavable.
                        bool toSave = !saveOnlySavable;
                        foreach (Attribute attribute in attributes)
                            if (attribute is SavableAttribute)
                                toSave = (attribute as SavableAttribute).toSave;
                        if (toSave) { //save it
                            if (isDebuge)
                                Debug.Log(string.Format("Saving... {0}.", component.gameObject.name + "/" + component.GetType().Name + "/" + pathToObject + member.Name));
                            object o1 = isField ? field.GetValue(o) : property.GetValue(o, null);
                            if (o1 != null && o1 as UnityEngine.Object != null) //prevent relative Objects (not a Component but it's deriving class itself)
                                continue;
                            // The owning component and the path are stored, not the nested object
                            // o.
                            objectList.Add(new ValueReference(member, component, o1, pathToObject));
                            if (isDebuge)
                                Debug.Log(string.Format("Saved {0}", ((o1 != null) ? o1.ToString() : "null")));

                        }
                    }
                }
            }
        }
    }
}
