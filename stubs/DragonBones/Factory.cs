// Stand-in for the DragonBones runtime's data, parsers, texture atlas and Unity factory: the factory builds an armature by name.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using DragonBones.Display;
using DragonBones.Objects;
using DragonBones.Textures;
using UnityEngine;

namespace Com.Viperstudio.Utils
{
	public static class Json
	{
		public static object Deserialize(TextReader reader)
		{
			using (JsonDocument document = JsonDocument.Parse(reader.ReadToEnd())) return Convert(document.RootElement);
		}

		static object Convert(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> obj = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject()) obj[property.Name] = Convert(property.Value);
					return obj;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray()) list.Add(Convert(item));
					return list;
				case JsonValueKind.String: return element.GetString();
				case JsonValueKind.Number: return element.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}

namespace Com.Viperstudio.Geom
{
	public class Matrix { }
}

namespace DragonBones.Objects
{
	public class DBTransform { }

	public class SkeletonData
	{
		public string Name;
	}

	public class AtlasData { }

	public static class ObjectDataParser
	{
		public static SkeletonData ParseSkeletonData(Dictionary<string, object> data)
		{
			object name;
			return new SkeletonData { Name = data != null && data.TryGetValue("name", out name) ? name as string : null };
		}
	}

	public static class AtlasDataParser
	{
		public static AtlasData ParseAtlasData(Dictionary<string, object> data)
		{
			return new AtlasData();
		}
	}
}

namespace DragonBones.Textures
{
	public class TextureAtlas
	{
		public TextureAtlas(Texture texture, AtlasData atlasData) { }
	}
}

namespace DragonBones.Factorys
{
	public class UnityFactory
	{
		public void AddSkeletonData(SkeletonData data, string name) { }

		public void AddTextureAtlas(TextureAtlas atlas) { }

		/// <summary>
		/// Builds an armature for any name and ignores the skeleton, animation and any data added
		/// before. The DragonBones factory builds only armatures found in added skeleton data.
		/// </summary>
		public Armature BuildArmature(string armatureName, string animationName, string skeletonName)
		{
			return new Armature(armatureName);
		}
	}
}
