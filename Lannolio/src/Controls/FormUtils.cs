/*
 * Copies form results onto an object by reflection: each result's Key names a public property, and
 * its StringValue is converted to that property's type with Convert.ChangeType.
 */
using System;
using System.Collections.Generic;

namespace Lannolio.Controls
{
    public static class FormUtils
    {
        /// <summary>
        /// Creates the instance from a type name resolved by Type.GetType and casts it to T. A key
        /// with no matching property leaves propertyInfo null and ends in a NullReferenceException.
        /// </summary>
        public static T FormItemResultsToObject<T>(Dictionary<string, FormItemResult> formItemResults, string type)
        {
            T obj = (T)Activator.CreateInstance(Type.GetType(type));

            foreach (var formItemResult in formItemResults)
            {
                var propertyInfo = obj.GetType().GetProperty(formItemResult.Key);
                // An optional field left empty gives a number, date or flag its default value.
                var value = String.IsNullOrEmpty(formItemResult.Value.StringValue) && propertyInfo.PropertyType.IsValueType
                    ? Activator.CreateInstance(propertyInfo.PropertyType) : Convert.ChangeType(formItemResult.Value.StringValue, propertyInfo.PropertyType);
                propertyInfo.SetValue(obj, value, null);
            }
            return obj;
        }

        /// <summary>
        /// Applies the same conversion to an existing object and returns that same object.
        /// </summary>
        public static T FormItemResultsUpdateObject<T>(Dictionary<string, FormItemResult> formItemResults, T obj)
        {
            foreach (var formItemResult in formItemResults)
            {
                var propertyInfo = obj.GetType().GetProperty(formItemResult.Key);
                // An optional field left empty gives a number, date or flag its default value.
                var value = String.IsNullOrEmpty(formItemResult.Value.StringValue) && propertyInfo.PropertyType.IsValueType
                    ? Activator.CreateInstance(propertyInfo.PropertyType) : Convert.ChangeType(formItemResult.Value.StringValue, propertyInfo.PropertyType);
                propertyInfo.SetValue(obj, value, null);
            }
            return obj;
        }

    }
}
