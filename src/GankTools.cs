/*
 * Static helpers: a sensitive-word filter loaded from a text file; name, account, password and
 * email checks; hour and day counters measured from a fixed UTC epoch; an Elo-style rating update;
 * and random picks from one shared Random. 加载敏感字库 must run before 检测是否含有敏感字符 can find anything,
 * because the word dictionary starts empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

public static class GankTools
{
    /// <summary>
    /// Words are grouped by their first character, so a check only compares the words that start
    /// with the character at the current position.
    /// </summary>
    static Dictionary<char, List<string>> 敏感词库 = new Dictionary<char, List<string>>();

    /// <summary>
    /// Reads the whole file as UTF-8 with one word per line. A trailing '\r' from CRLF endings is
    /// stripped and blank lines are skipped. Returns 失败 only when the file is missing. Repeated
    /// calls add to the existing groups and keep duplicates.
    /// </summary>
    public static 结果 加载敏感字库(string TxtPath)
    {
        if (!File.Exists(TxtPath)) return 结果.失败; 
        using (StreamReader sr = new StreamReader(TxtPath, Encoding.UTF8))
        {
            string s = sr.ReadToEnd();
            string[] words = s.Split('\n');
            foreach (string word in words)
            {
				string trimWord = word.TrimEnd('\r');
				if (string.IsNullOrEmpty(trimWord)) continue;
				char firstChar = trimWord[0];
				if (敏感词库.ContainsKey(firstChar))
					敏感词库[firstChar].Add(trimWord);
				else
				{
					敏感词库.Add(firstChar, new List<string>());
					敏感词库[firstChar].Add(trimWord);
				}
            }
        }
        return 结果.成功;
    }

    /// <summary>
    /// Checks every position of the text against each word in that character's group, skipping
    /// words that would run past the end. Example: for "abcd" and a loaded word "bc", position 1
    /// finds the 'b' group, 1 + 2 ≤ 4, and the comparison returns true.
    /// </summary>
    public static Boolean 检测是否含有敏感字符(string 检查词)
    {
        for (int i = 0; i < 检查词.Length; i++)
        {
            char c = 检查词[i];
            if (!敏感词库.ContainsKey(c)) continue;
            foreach (string 敏感词 in 敏感词库[c])
            {
                if (i + 敏感词.Length > 检查词.Length) continue;
                if (检测是否和敏感词相同(检查词, i, 敏感词)) return true;
            }
        }
        return false;
    }

    private static bool 检测是否和敏感词相同(string 检查词, int i, string 敏感词)
    {
        for (int j = 0; j < 敏感词.Length; j++)
        {
            if (检查词[i + j] != 敏感词[j]) return false;
        }
        return true;
    }

    /// <summary>
    /// Characters below 256 count as width 1 and all others as width 2. Text longer than 32
    /// characters returns 32 without counting.
    /// </summary>
    public static int 计算字符串显示长度(String 检查词)
    {
        if (检查词.Length > 32) return 32;
        int result = 0;
        foreach (char i in 检查词)
        {
            if (i < 256)
                ++result;
            else
                result += 2;
        }
        return result;
    }

    /// <summary>
    /// True when any character below 256 is not a letter or digit, such as a space or an
    /// underscore. Characters from 256 upward are never flagged.
    /// </summary>
    public static Boolean 检查是否含有系统字符(string 检查词)
    {
        foreach (char i in 检查词)
        {
            if (i < 256 && !Char.IsLetterOrDigit(i))
                return true;
        }
        return false;
    }

	/// <summary>
	/// 检查名称是否合法：不能为空，长度不超过长度限制，不能含有非字母数字的半角字符
	/// </summary>
	public static bool 检查字符串合法性(string 名称, int 长度限制)
    {
        if (string.IsNullOrEmpty(名称)) return false;
        if (名称.Length > 长度限制) return false;
        foreach (char i in 名称)
        {
            if (i < 256 && !Char.IsLetterOrDigit(i))
                return false;
        }
        return true;
    }

	static string pattern = @"^([0-9a-zA-Z]([-.\w]*[0-9a-zA-Z])*@([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,9})$";
	static Regex emailRegex = new Regex(pattern);
	/// <summary>
	/// 检查邮件地址是否合法
	/// </summary>
	public static Boolean 检查邮件地址是否合法(string email)
	{
		// The length limit is checked before trimming, so surrounding spaces count toward the 32.
		if (string.IsNullOrEmpty(email) || email.Length > 32) return false;

		//清除要验证字符串前后的空格
		email = email.Trim();
		return emailRegex.IsMatch(email);
	}

	/// <summary>
	/// Returns the account code from 验证账号字符串 (1 or 4) first. Then it returns 2 when the password is
	/// empty or outside 6 to 16 characters, and 8 when a confirmation is given and differs.
	/// Otherwise it returns 0.
	/// </summary>
	public static int 本地注册验证过程( string acc,string pw, string email,string pw2 = null)
	{
		var e = 验证账号字符串(acc);
		if (e != 0) return e;
		if (string.IsNullOrEmpty(pw) || pw.Length > 16 || pw.Length < 6) return 2;
		if (pw2 != null && pw2 != pw) return 8;
		if (string.IsNullOrEmpty(email)) return 0;

		return 0;
	}

	/// <summary>
	/// Fixed UTC epoch from which the day and hour counters and the interval countdown are
	/// measured.
	/// </summary>
	static readonly DateTime stday = new DateTime(2017, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    public static int 获取天数()
    {
        return (int)(DateTime.UtcNow-stday).TotalDays;
    }
    public static int 获取小时数()
    {
        return (int)(DateTime.UtcNow - stday).TotalHours;
    }

    /// <summary>
    /// Returns the time left until the next multiple of 间隔 hours since the epoch. Example: with
    /// 10.5 hours elapsed and 间隔 4, times = 2 + 1 = 3, giving 12 − 10.5 = 1.5 hours. With exactly 8
    /// hours elapsed it gives 4 hours, not zero.
    /// </summary>
    public static TimeSpan 计算到下次间隔时间(double 间隔)
    {
        int times = (int)((DateTime.UtcNow - stday).TotalHours / 间隔) + 1;
        return TimeSpan.FromHours( times * 间隔) - (DateTime.UtcNow - stday);
    }

    /// <summary>
    /// 返回 0 合法； 1. 为空或长度不在4到16位之间 4. 存在非字母数字
    /// </summary>
    public static int 验证账号字符串(string acc)
    {
        if (string.IsNullOrEmpty(acc) || acc.Length < 4 || acc.Length > 16)
            return 1;
        foreach (char i in acc)
        {
            if (i > 128 || !Char.IsLetterOrDigit(i))
                return 4;
        }
        return 0;
    }

    /// <summary>
    /// Elo-style update. The expected win rate is 1 / (1 + 10^((opponent − self) / 400)) and the
    /// change is K × (result − expected). Example: a win at 1000 against 1000 gives 40 × (1 − 0.5)
    /// = +20.
    /// </summary>
    public static int 比赛结果后计算分数(int 自身分数, int 对手分数, bool 是获胜, int 自身参赛次数)
    {
        int 分数差 = (对手分数 - 自身分数);
        double 期望胜率 = 1 / (1 + Math.Pow(10, (double)分数差 / 400));

        int K = 40;
        // Losses above 1200 raise K by a tenth of the excess. For example, at 1400 K becomes 60,
        // so a loss against another 1400 costs 60 × 0.5 = 30.
        if (!是获胜 && 自身分数 > 1200) 
        {
            int 后续增益 = (自身分数 - 1200) / 10;
            K += 后续增益;
        }

        //K * (P - EP)
        double 结果 = K * ((是获胜 ? 1 : 0) - 期望胜率);
        if (是获胜)
        {
            // Wins below 500 get up to 75% extra. At 300 the bonus is min(0.75, 2.0) = 0.75, which
            // turns +20 into +35.
            if (自身分数 < 500)
            {
                //等级加成
                double 等级加成 = Math.Min(0.75, (500 - 自身分数) / 100.0);
            	结果 *= 1 + 等级加成;
            }
        }
        else
        {
            // A loss is capped so the score cannot drop below zero; returning −自身分数 lands it
            // exactly on 0.
            if (自身分数 + 结果 < 0)
                return -自身分数;
        }

        
        return (int)Math.Round(结果);
    }

    /// <summary>
    /// One Random shared by all callers. Each pick locks on it because System.Random is not
    /// thread-safe.
    /// </summary>
    public static Random RD = new Random();
    public static T GetRandomOne<T>(List<T> list)
    {
        if (list.Count == 0) throw new Exception("GetRandomOne时集合并未包含任何元素");
        lock (RD)
        {
            return list[RD.Next(list.Count)];
        }
    }
	public static T GetRandomOne<T>(T[] list)
	{
		if (list.Length == 0) throw new Exception("GetRandomOne时集合并未包含任何元素");
		lock (RD)
		{
			return list[RD.Next(list.Length)];
		}
	}
	/// <summary>
	/// Picks a random element, then List.Remove drops the first element equal to that pick.
	/// </summary>
	public static T TakeRandomOne<T>(List<T> list)
    {
        var rd = GetRandomOne(list);
        list.Remove(rd);
        return rd;
    }
}
