// Stand-in for the I2 Localization package: there are no translation tables, so a term is its own
// text. Localize.SetTerm shows the term in the same object's Text, with every "{[Name]}" filled in
// from the object's LocalizationParamsManager.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	public class Localize : MonoBehaviour
	{
		public string Term;

		public void SetTerm(string primary)
		{
			Term = primary;
			OnLocalize();
		}

		public void OnLocalize()
		{
			Text label = GetComponent<Text>();
			if (label == null || Term == null) return;
			string text = Term;
			LocalizationParamsManager parameters = GetComponent<LocalizationParamsManager>();
			if (parameters != null)
				foreach (KeyValuePair<string, string> p in parameters.values) text = text.Replace("{[" + p.Key + "]}", p.Value);
			label.text = text;
		}
	}

	public class LocalizationParamsManager : MonoBehaviour
	{
		internal readonly Dictionary<string, string> values = new Dictionary<string, string>();

		public void SetParameterValue(string ParamName, string ParamValue, bool localize = true)
		{
			values[ParamName] = ParamValue;
			if (!localize) return;
			Localize target = GetComponent<Localize>();
			if (target != null) target.OnLocalize();
		}
	}
}
