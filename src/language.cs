/*
 * Looks up text by id in gameRoot's language table, formats it with any given values and returns
 * an empty string for unknown ids. GetServerLang replaces each {=id} marker in a message, such as
 * {=12}, with GetLang(12).
 */
using System;
using System.Text.RegularExpressions;
public class Language
{
	private static string pattern = @"{=[\d]*?}";
	public static string GetServerLang(string sMsg)
	{
		Match mc = Regex.Match(sMsg, pattern);
		string msg = sMsg;
		while (mc.Success)
		{
			string s = mc.Value;
			string num = s.Replace("{=", string.Empty).Replace("}", string.Empty);
			msg = msg.Replace(s, GetLang(int.Parse(num)));
			mc = mc.NextMatch();
		}
		return msg;
	}
	//得到文本
	public static string GetLang(int nMsgID, params object[] values)
	{
		if (gameRoot.inst.langXML.ContainsKey(nMsgID))
		{
			return string.Format(gameRoot.inst.langXML[nMsgID], values);
		}
		else
		{
			return string.Empty;
		}
	}
}
