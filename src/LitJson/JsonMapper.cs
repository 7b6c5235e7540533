/*
 * Declares the delegate types, the member metadata struct and the token and type enums shared by
 * JSON mapping code; there is no mapping logic here.
 */
using System;
using System.Reflection;


namespace LitJson
{
	/// <summary>
	/// The internal delegates work on plain object values, and the public generic ones give typed
	/// signatures.
	/// </summary>
	internal delegate object ImporterFunc (object input);
	public delegate TValue ImporterFunc<TJson,TValue> (TJson input);
	
	internal delegate void ExporterFunc (object obj, JsonWriter writer);
	public delegate void ExporterFunc<T> (T obj, JsonWriter writer);

	public delegate IJsonWrapper WrapperFactory ();

    /// <summary>
    /// IsField tells whether Info is a field rather than another member kind.
    /// </summary>
    internal struct PropertyMetadata {
        public MemberInfo Info;
        public bool       IsField;
        public Type       Type;
    }
	
	public enum JsonToken
	{
		None,
		
		ObjectStart,
		PropertyName,
		ObjectEnd,
		
		ArrayStart,
		ArrayEnd,
		
		Int,
		Long,
		Double,
		String,
		
		Boolean,
		Null
	}
	
	public enum JsonType
	{
		None,
		
		Object,
		Array,
		String,
		Int,
		Long,
		Double,
		Boolean
	}
}
