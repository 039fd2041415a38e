// Stand-in for the I2 Localization plug-in's LocalizationManager: terms are looked up in a plain
// data file, Localization.txt in a Resources folder, one "Term=Translation" a line ("\n" in a
// translation is a line break). A term with no entry comes back as the term.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static Dictionary<string, string> terms;

		public static bool TryGetTermTranslation(string Term, out string Translation)
		{
			if (terms == null)
			{
				terms = new Dictionary<string, string>();
				foreach (var root in Resources.Roots)
				{
					var file = Path.Combine(root, "Localization.txt");
					if (!File.Exists(file)) continue;
					foreach (var line in File.ReadAllLines(file))
					{
						int i = line.IndexOf('=');
						if (i > 0 && !terms.ContainsKey(line.Substring(0, i).Trim())) terms[line.Substring(0, i).Trim()] = line.Substring(i + 1).Replace("\\n", "\n");
					}
				}
			}
			if (Term != null && terms.TryGetValue(Term, out Translation)) return true;
			Translation = Term;
			return false;
		}
	}
}
