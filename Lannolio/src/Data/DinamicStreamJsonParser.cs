using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Lannolio.Data
{
    /// <summary>
    /// Reads a sync feed, {"total": n, "TypeName": [ {...}, ... ], ...}, one object at a time, so
    /// a large feed is never held in memory whole. Arrays under names missing from PropertyToType
    /// are skipped.
    /// </summary>
    public class DinamicStreamJsonParser
    {
        public StreamReader StreamReader;
        public Dictionary<string, Type> PropertyToType;
        public Action<object> ObjectFoundCallback;
        public Action<object> TotalRowsFoundCallback;
        /// <summary>
        /// Called with a new instance of the type and the property's name before its objects.
        /// </summary>
        public Action<object, string> NewTypeFoundCallback;

        public void Parse()
        {
            var serializer = new JsonSerializer();
            using (var reader = new JsonTextReader(StreamReader))
            {
                reader.Read();
                while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
                {
                    var name = (string)reader.Value;
                    reader.Read();
                    if (name == "total" && reader.TokenType == JsonToken.Integer)
                    {
                        TotalRowsFoundCallback?.Invoke(Convert.ToInt32(reader.Value));
                    }
                    else if (reader.TokenType == JsonToken.StartArray && PropertyToType.TryGetValue(name, out var type))
                    {
                        NewTypeFoundCallback?.Invoke(Activator.CreateInstance(type), name);
                        while (reader.Read() && reader.TokenType == JsonToken.StartObject)
                            ObjectFoundCallback?.Invoke(serializer.Deserialize(reader, type));
                    }
                    else
                    {
                        reader.Skip();
                    }
                }
            }
        }
    }
}
