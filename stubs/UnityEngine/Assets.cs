// Stand-in for the Unity engine (UnityEngine): Resources read from the Resources folder beside the
// built game, text assets, and a blank placeholder font with plain metrics taken from the size.
using System;
using System.IO;

namespace UnityEngine
{
	public enum TextAlignment { Left, Center, Right }

	public enum FilterMode { Point, Bilinear, Trilinear }

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Texture : Object
	{
		public int width = 256;
		public int height = 256;
		public FilterMode filterMode = FilterMode.Bilinear;
	}

	public class Material : Object
	{
		public Texture mainTexture = new Texture();
	}

	public struct CharacterInfo
	{
		public bool flipped;
		public Rect uv;
		public Rect vert;
		public float width;
	}

	/// <summary>
	/// A blank font: every character is half the size wide and as tall as the size.
	/// </summary>
	public class Font : Object
	{
		public Material material = new Material();
		public event Action textureRebuildCallback;

		public void RequestCharactersInTexture(string characters, int size, FontStyle style)
		{
		}

		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
		{
			info = new CharacterInfo();
			info.uv = new Rect(0, 0, 0, 0);
			info.vert = new Rect(0, size * 0.8f, size * 0.5f, -size);
			info.width = size * 0.5f;
			return !char.IsControl(ch);
		}
	}

	public static class Resources
	{
		/// <summary>
		/// The folder the game's resources are read from: Resources beside the built game.
		/// </summary>
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path)
		{
			string dir = Path.Combine(folder, Path.GetDirectoryName(path));
			if (!Directory.Exists(dir))
				return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
			{
				if (Path.GetExtension(file) == ".ttf")
					return new Font { name = Path.GetFileName(path) };
				return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			}
			return null;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object obj = Load(path);
			return systemTypeInstance.IsInstanceOfType(obj) ? obj : null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}
	}
}
