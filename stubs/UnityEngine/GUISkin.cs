// Stands in for UnityEngine.GUISkin: a set of named GUI styles; any name asked for gives a (plain) style.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUISkin : ScriptableObject
	{
		Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle style;
			if (!styles.TryGetValue(styleName, out style)) {
				style = new GUIStyle();
				styles[styleName] = style;
			}
			return style;
		}
	}
}
