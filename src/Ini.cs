/*
 * Reads and writes key=value lines of an ini file by rewriting the whole file, matching section
 * headers and key names case-insensitively and ignoring surrounding spaces. Each call rereads the
 * file at path, so nothing is cached between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ChouJiang
{
	/// <summary>
	/// 读写 ini 配置文件（托管代码，不用 kernel32 的 Profile 函数）
	/// </summary>
	public class Ini
	{
		public string path;

		public Ini(string INIPath)
		{
			path = INIPath;
		}

		/// <summary>
		/// 写入键值：键已有则改写，没有则加在节的末尾，其它行不变
		/// </summary>
		public void WriteValue(string Section, string Key, string Value)
		{
			List<string> L_Line = new List<string>();
			if (File.Exists(path))
				L_Line.AddRange(File.ReadAllLines(path));
			int iSection = -1;
			int iKey = -1;
			int iEnd = L_Line.Count;
			for (int i = 0; i < L_Line.Count && iKey == -1; i++)
			{
				string sLine = L_Line[i].Trim();
				if (sLine.StartsWith("["))
				{
					// The first header after the target section ends it; iEnd marks where a
					// missing key goes, after any blank lines.
					if (iSection > -1)
					{
						iEnd = i;
						break;
					}
					if (string.Equals(sLine, "[" + Section + "]", StringComparison.OrdinalIgnoreCase))
						iSection = i;
				}
				else if (iSection > -1 && IsKey(sLine, Key))
					iKey = i;
			}
			if (iKey > -1)
				L_Line[iKey] = Key + "=" + Value;
			else
			{
				//节不存在则加在文件末尾
				if (iSection == -1)
				{
					L_Line.Add("[" + Section + "]");
					// A new section goes at the end of the file, with the key right after its
					// header.
					iEnd = L_Line.Count;
				}
				L_Line.Insert(iEnd, Key + "=" + Value);
			}
			File.WriteAllLines(path, L_Line.ToArray());
		}

		/// <summary>
		/// 读取键值：文件、节或键不存在时返回空字符串
		/// </summary>
		public string ReadValue(string Section, string Key)
		{
			if (!File.Exists(path))
				return "";
			bool bSection = false;
			foreach (string sRaw in File.ReadAllLines(path))
			{
				string sLine = sRaw.Trim();
				if (sLine.StartsWith("["))
					bSection = string.Equals(sLine, "[" + Section + "]", StringComparison.OrdinalIgnoreCase);
				else if (bSection && IsKey(sLine, Key))
					return sLine.Substring(sLine.IndexOf('=') + 1).Trim();
			}
			return "";
		}

		private static bool IsKey(string sLine, string Key)
		{
			int iPos = sLine.IndexOf('=');
			// iPos > 0 skips lines with no '=' or starting with it.
			return iPos > 0 && string.Equals(sLine.Substring(0, iPos).Trim(), Key, StringComparison.OrdinalIgnoreCase);
		}
	}
}
