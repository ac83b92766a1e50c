/*
 * Stores a target object, a property name and a value as text. On Apply it converts that text to
 * int, float, bool, string or a constant ParticleSystem.MinMaxCurve and writes it into the named
 * public instance property through reflection. A missing instance, an empty name or an unknown
 * property is logged and leaves the target untouched.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Globalization;

public class PropertyValueSetting : MonoBehaviour
{
    private object _objectInstance = null;
    private string _settingValue = null;
    private string _propertyName = string.Empty;

    public void SetObjectInstance(object objectInstance)
    {
        _objectInstance = objectInstance;
    }

    public void SetPropertyName(string propertyName)
    {
        _propertyName = propertyName;
    }

    public void SetValue(string value)
    {
        _settingValue = value;
    }

    public void SetData(object objectInstance, string propertyName, string value)
    {
        SetObjectInstance(objectInstance);
        SetPropertyName(propertyName);
        SetValue(value);
    }

    public void Apply()
    {
        if (_objectInstance == null)
        {
            Debug.LogError("[PropertyValueSetting] Apply, _objectInstance is null");
            return;
        }

        if (string.IsNullOrEmpty(_propertyName))
        {
            Debug.LogError("[PropertyValueSetting] Apply, _propertyName is empty or null");
            return;
        }

        Type type = _objectInstance.GetType();
        PropertyInfo propertyInfo = type.GetProperty(_propertyName);
        if (propertyInfo == null)
        {
            Debug.LogError("[PropertyValueSetting] Apply, property not found : " + _propertyName);
            return;
        }

        object value = null;

        // For any other property type, value stays null and null is what gets assigned.
        if (propertyInfo.PropertyType == typeof(int))
        {
            value = Convert.ToInt32(_settingValue);
        }
        else if (propertyInfo.PropertyType == typeof(float))
        {
            // Floats parse with the invariant culture, so a dot is the decimal separator whatever
            // the device locale; int and bool use Convert's defaults.
            value = Convert.ToSingle(_settingValue, CultureInfo.InvariantCulture);
        }
        else if (propertyInfo.PropertyType == typeof(bool))
        {
            value = Convert.ToBoolean(_settingValue);
        }
        else if (propertyInfo.PropertyType == typeof(string))
        {
            value = _settingValue;
        }
        else if (propertyInfo.PropertyType == typeof(ParticleSystem.MinMaxCurve))
        {
            // The number becomes a constant curve, with the same value at every point.
            value = new ParticleSystem.MinMaxCurve(Convert.ToSingle(_settingValue, CultureInfo.InvariantCulture));
        }

        propertyInfo.SetValue(_objectInstance, value, null);
    }
}
