// Stand-in for the Easy Save 2 asset's ES2 class (save files), which cannot be had here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

// A save file holds one line per tag: tag, type, "plain" or "aes", base64 payload (tab separated).
// The payload is a flag byte ('v' value, 'n' null) and the value's invariant text; "aes" payloads are
// salt (16) | nonce (12) | auth tag (16) | AES-GCM ciphertext, keyed by PBKDF2-SHA256 of the password.
public static class ES2
{
	private const string DefaultTag = "_default";
	private const int Iterations = 10000;
	private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
	/// <summary>
	/// Only these five types can be saved or loaded in this stub, and any other type makes Save and
	/// Load throw NotSupportedException, unlike Easy Save 2, which also handles types such as
	/// float, arrays and Unity's own types.
	/// </summary>
	private static readonly Dictionary<Type, string> TypeNames = new Dictionary<Type, string>
	{
		{ typeof(int), "int" }, { typeof(bool), "bool" }, { typeof(string), "string" },
		{ typeof(List<int>), "List<int>" }, { typeof(List<bool>), "List<bool>" },
	};

	public static void Save<T>(T value, string path)
	{
		Location loc = Parse(path);
		string type = TypeName(value != null ? value.GetType() : typeof(T));
		byte[] plain = Encoding.UTF8.GetBytes(value == null ? "n" : "v" + Encode(value));
		string mode = loc.Encrypt ? "aes" : "plain";
		byte[] payload = loc.Encrypt ? Encrypt(plain, loc.Password, loc.Tag + "\t" + type) : plain;
		List<string[]> entries = File.Exists(loc.File) ? ReadEntries(loc.File) : new List<string[]>();
		string[] entry = { loc.Tag, type, mode, Convert.ToBase64String(payload) };
		int index = entries.FindIndex(e => e[0] == loc.Tag);
		if (index >= 0) entries[index] = entry; else entries.Add(entry);
		WriteEntries(loc.File, entries);
	}

	public static T Load<T>(string path)
	{
		Location loc = Parse(path);
		if (!File.Exists(loc.File))
			throw new FileNotFoundException("ES2: no save file '" + loc.File + "'.", loc.File);
		string[] entry = ReadEntries(loc.File).FirstOrDefault(e => e[0] == loc.Tag);
		if (entry == null)
			throw new KeyNotFoundException("ES2: no tag '" + loc.Tag + "' in '" + loc.File + "'.");
		string type = TypeName(typeof(T));
		if (entry[1] != type)
			throw new InvalidCastException("ES2: tag '" + loc.Tag + "' in '" + loc.File + "' holds a " + entry[1] + ", not a " + type + ".");
		bool encrypted = entry[2] == "aes";
		if (encrypted != loc.Encrypt)
			throw new CryptographicException("ES2: tag '" + loc.Tag + "' in '" + loc.File + "' is " + (encrypted ? "encrypted, but no password was given." : "not encrypted, but was read with a password."));
		byte[] payload;
		try { payload = Convert.FromBase64String(entry[3]); }
		catch (FormatException e) { throw new InvalidDataException("ES2: damaged data for tag '" + loc.Tag + "' in '" + loc.File + "'.", e); }
		if (encrypted)
		{
			try { payload = Decrypt(payload, loc.Password, loc.Tag + "\t" + type); }
			catch (CryptographicException e) { throw new CryptographicException("ES2: cannot decrypt tag '" + loc.Tag + "' in '" + loc.File + "': wrong password or damaged data.", e); }
		}
		string text = Encoding.UTF8.GetString(payload);
		if (text == "n") return default(T);
		if (text.Length == 0 || text[0] != 'v')
			throw new InvalidDataException("ES2: damaged data for tag '" + loc.Tag + "' in '" + loc.File + "'.");
		return (T)Decode(text.Substring(1), typeof(T));
	}

	public static List<T> LoadList<T>(string path)
	{
		return Load<List<T>>(path);
	}

	public static bool Exists(string path)
	{
		Location loc = Parse(path);
		if (!File.Exists(loc.File)) return false;
		return !loc.HasTag || ReadEntries(loc.File).Any(e => e[0] == loc.Tag);
	}

	public static void Delete(string path)
	{
		Location loc = Parse(path);
		if (!File.Exists(loc.File)) return;
		if (!loc.HasTag) { File.Delete(loc.File); return; }
		List<string[]> entries = ReadEntries(loc.File);
		if (entries.RemoveAll(e => e[0] == loc.Tag) > 0) WriteEntries(loc.File, entries);
	}

	private sealed class Location
	{
		public string File, Tag = DefaultTag, Password;
		public bool HasTag, Encrypt;
	}

	private static Location Parse(string path)
	{
		if (string.IsNullOrEmpty(path)) throw new ArgumentException("ES2: empty path.", "path");
		Location loc = new Location();
		int q = path.IndexOf('?');
		string name = q < 0 ? path : path.Substring(0, q);
		if (name.Length == 0) throw new ArgumentException("ES2: no file name in '" + path + "'.", "path");
		loc.File = Path.GetFullPath(Path.Combine(UnityEngine.Application.persistentDataPath ?? "", name));
		if (q >= 0)
		{
			foreach (string part in path.Substring(q + 1).Split('&'))
			{
				int eq = part.IndexOf('=');
				string key = eq < 0 ? part : part.Substring(0, eq), value = eq < 0 ? "" : part.Substring(eq + 1);
				if (key == "tag" && value.Length > 0) { loc.Tag = value; loc.HasTag = true; }
				else if (key == "encrypt") loc.Encrypt = string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
				else if (key == "password") loc.Password = value;
			}
		}
		if (loc.Tag.IndexOfAny(new[] { '\t', '\r', '\n' }) >= 0) throw new ArgumentException("ES2: bad tag '" + loc.Tag + "'.", "path");
		if (loc.Encrypt && string.IsNullOrEmpty(loc.Password)) throw new ArgumentException("ES2: encrypt=true needs a password in '" + path + "'.", "path");
		return loc;
	}

	private static List<string[]> ReadEntries(string file)
	{
		List<string[]> entries = new List<string[]>();
		foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
		{
			if (line.Length == 0) continue;
			string[] entry = line.Split('\t');
			if (entry.Length != 4) throw new InvalidDataException("ES2: '" + file + "' is not a save file.");
			entries.Add(entry);
		}
		return entries;
	}

	private static void WriteEntries(string file, List<string[]> entries)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		string temp = file + ".tmp";
		File.WriteAllLines(temp, entries.Select(e => string.Join("\t", e)), new UTF8Encoding(false));
		File.Move(temp, file, true);
	}

	private static string TypeName(Type type)
	{
		string name;
		if (!TypeNames.TryGetValue(type, out name)) throw new NotSupportedException("ES2: cannot save values of type " + type + ".");
		return name;
	}

	private static string Encode(object value)
	{
		IList list = value as IList;
		if (list == null) return EncodeScalar(value);
		return string.Join(",", list.Cast<object>().Select(EncodeScalar));
	}

	private static string EncodeScalar(object value)
	{
		if (value is bool b) return b ? "True" : "False";
		return Convert.ToString(value, Inv);
	}

	private static object Decode(string text, Type type)
	{
		if (!type.IsGenericType) return DecodeScalar(text, type);
		Type element = type.GetGenericArguments()[0];
		IList list = (IList)Activator.CreateInstance(type);
		if (text.Length > 0)
			foreach (string item in text.Split(','))
				list.Add(DecodeScalar(item, element));
		return list;
	}

	private static object DecodeScalar(string text, Type type)
	{
		if (type == typeof(int)) return int.Parse(text, Inv);
		if (type == typeof(bool)) return bool.Parse(text);
		return text;
	}

	private static byte[] Encrypt(byte[] plain, string password, string associated)
	{
		byte[] salt = RandomNumberGenerator.GetBytes(16), nonce = RandomNumberGenerator.GetBytes(12);
		byte[] tag = new byte[16], cipher = new byte[plain.Length];
		using (AesGcm aes = new AesGcm(DeriveKey(password, salt), 16))
			aes.Encrypt(nonce, plain, cipher, tag, Encoding.UTF8.GetBytes(associated));
		return salt.Concat(nonce).Concat(tag).Concat(cipher).ToArray();
	}

	private static byte[] Decrypt(byte[] data, string password, string associated)
	{
		if (data.Length < 44) throw new CryptographicException("Encrypted data too short.");
		byte[] plain = new byte[data.Length - 44];
		using (AesGcm aes = new AesGcm(DeriveKey(password, data.AsSpan(0, 16).ToArray()), 16))
			aes.Decrypt(data.AsSpan(16, 12), data.AsSpan(44), data.AsSpan(28, 16), plain, Encoding.UTF8.GetBytes(associated));
		return plain;
	}

	private static byte[] DeriveKey(string password, byte[] salt)
	{
		return Rfc2898DeriveBytes.Pbkdf2(password, salt, Iterations, HashAlgorithmName.SHA256, 32);
	}
}
