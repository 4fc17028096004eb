/*
 * Converts settings objects to and from base64-encoded protobuf bytes through one shared
 * TrollsSerializer.
 */
using System;
using System.IO;
using ProtoBuf.Meta;

using UnityEngine;

public static class Protobufs
{
	static readonly TrollsSerializer Serializer = new TrollsSerializer();

	/// <summary>
	/// An empty or malformed string yields a fresh default TData instead of null.
	/// </summary>
	public static TData StringToData<TData>(string cloudString) where TData : class, new()
	{
		MemoryStream stream = StringToStream(cloudString);
		TData data = new TData();
		if (stream == null)
			return data;

		Serializer.Deserialize(stream, data, typeof(TData));
		return data;
	}

	static MemoryStream StringToStream(string base64String)
	{
		if (String.IsNullOrEmpty(base64String))
			return null;

		try {
			return new MemoryStream(Convert.FromBase64String(base64String));
		} catch (FormatException e) {
			// Malformed base64 is logged and then treated like an empty string instead of being
			// thrown.
			Log.Error("Storage", ErrorCode.Load, "String to stream conversion failed, illegal format: " + e, null);
			return null;
		}
	}

	public static string ToBase64String<TData>(TData data) where TData : class, new()
	{
		MemoryStream stream = new MemoryStream();
		Serializer.Serialize(stream, data);
		string result = Convert.ToBase64String(stream.ToArray());
		return result;
	}
}
