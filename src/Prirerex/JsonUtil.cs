using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Prirerex
{
	/// <summary>
	/// JSON to object and back (Newtonsoft.Json); also called as extension methods.
	/// </summary>
	public static class JsonUtil
	{
		/// <summary>
		/// A string field receiving an object or array gets its JSON text
		/// (the received data is passed to ToObject again later).
		/// </summary>
		class RawStringConverter : JsonConverter
		{
			public override bool CanConvert(Type objectType)
			{
				return objectType == typeof(string);
			}

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				switch(reader.TokenType)
				{
					case JsonToken.Null:
						return null;
					case JsonToken.StartObject:
					case JsonToken.StartArray:
						return JToken.Load(reader).ToString(Formatting.None);
					case JsonToken.Date:
						return JToken.Load(reader).ToString(Formatting.None).Trim('"');
					default:
						return Convert.ToString(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
			}

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
			{
				writer.WriteValue((string)value);
			}
		}

		static readonly JsonSerializerSettings readSettings = new JsonSerializerSettings {
			Converters = { new RawStringConverter() },
			DateParseHandling = DateParseHandling.None,
		};

		/// <summary>
		/// Makes an object from JSON; default(T) when it cannot (an error is logged when force).
		/// </summary>
		public static T ToObject<T>(this string json, bool force = true)
		{
			if(string.IsNullOrEmpty(json))
			{
				if(force){
					Log.Error("jsonが空 T:{0}", typeof(T).Name);
				}
				return default(T);
			}

			try
			{
				return JsonConvert.DeserializeObject<T>(json, readSettings);
			}
			catch(JsonException e)
			{
				if(force){
					Log.Error("jsonを{0}に変換できない {1}\n{2}", typeof(T).Name, e.Message, json);
				}
				return default(T);
			}
		}

		/// <summary>
		/// Makes JSON of an object, indented when prettyprint; null when it cannot (an error is logged when force).
		/// </summary>
		public static string ToJson<T>(this T obj, bool prettyprint = false, bool force = true)
		{
			try
			{
				return JsonConvert.SerializeObject(obj, prettyprint ? Formatting.Indented : Formatting.None);
			}
			catch(JsonException e)
			{
				if(force){
					Log.Error("{0}をjsonに変換できない {1}", typeof(T).Name, e.Message);
				}
				return null;
			}
		}
	}
}
