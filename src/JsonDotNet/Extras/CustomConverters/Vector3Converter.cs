/*
 * Write-only Json.NET converters for Unity Vector3 and Vector4 that add a list of component names
 * to the written object. WriteJson turns the value into a token and writes a non-object token
 * unchanged. An object token gets a leading "Keys" array naming which of its x, y, z (and w)
 * properties it has. CanRead returns false, so Json.NET reads these types with its normal
 * deserialization and never calls ReadJson.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace JsonDotNet.Extras.CustomConverters
{
public class Vector3Converter : JsonConverter
{
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        JToken jtoken = JToken.FromObject(value);
        if (jtoken.Type != JTokenType.Object)
        {
            jtoken.WriteTo(writer);
        }
        else
        {
            JObject jobject = (JObject)jtoken;
            // The names follow the token's property order, not the order in the filter. For a
            // token with x, y and z, the object is written as Keys ["x","y","z"] followed by the
            // original properties.
            IList<string> propertyNames = (from p in jobject.Properties()
                                    where p.Name == "x" || p.Name == "y" || p.Name == "z"
                                    select p.Name).ToList<string>();
            jobject.AddFirst(new JProperty("Keys", new JArray(propertyNames)));
            jobject.WriteTo(writer);
        }
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        throw new NotImplementedException("Unnecessary because CanRead is false. The type will skip the converter.");
    }

    public override bool CanRead
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Only the exact Vector3 type is matched.
    /// </summary>
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(Vector3);
    }
}


public class Vector4Converter : JsonConverter
{
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        JToken jtoken = JToken.FromObject(value);
        if (jtoken.Type != JTokenType.Object)
        {
            jtoken.WriteTo(writer);
        }
        else
        {
            JObject jobject = (JObject)jtoken;
            // Same as the Vector3 case, except that w is also accepted as a component name.
            IList<string> propertyNames = (from p in jobject.Properties()
                                    where p.Name == "w" || p.Name == "x" || p.Name == "y" || p.Name == "z"
                                    select p.Name).ToList<string>();
            jobject.AddFirst(new JProperty("Keys", new JArray(propertyNames)));
            jobject.WriteTo(writer);
        }
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        throw new NotImplementedException("Unnecessary because CanRead is false. The type will skip the converter.");
    }

    public override bool CanRead
    {
        get
        {
            return false;
        }
    }

    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(Vector4);
    }
}
}
