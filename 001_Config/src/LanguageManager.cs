/*
 * Looks up localised text by key. The key's language config row is read through reflection, using
 * the property named after the current language, or English if there is no such property. Format
 * arguments are then applied and escaped newlines are expanded. FilterUILable runs this over every
 * UILabel under a transform, using each label's current text as its key.
 */
using System;
using System.Reflection;
using UnityEngine;
using System.Text;
using Config;

public class LanguageManager{
    public static SystemLanguage currLanguage = SystemLanguage.English;

	public static string GetLanguage(object key, params object[] args){      
        Config.ConfigObj.LanguageConfig conf = Config.ConfigObj.LanguageConfig.Get(key.ToString());
		if (conf != null){
			Type t= conf.GetType();
			
			PropertyInfo info = t.GetProperty(currLanguage.ToString());
			
			if (info == null ){
				info = t.GetProperty(SystemLanguage.English.ToString());
			}
            if (info != null)
            {
                key = (string)info.GetValue(conf, null);
            }
          
        }

		if (args != null && args.Length > 0){
			key = string.Format(key.ToString(), args);
		}
		
        return ProgressNewLine(key.ToString());
	}


    public static string ProgressNewLine(string text)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0, cnt = text.Length; i < cnt; ++i)
        {
            char c = text[i];
            // A literal backslash followed by n becomes one newline, and the n is skipped, while a
            // backslash at the very end is kept.
            if(text[i] == '\\' && i < cnt - 1 && text[i + 1] == 'n')
            {
                c = '\n';
                i++;
            }
            sb.Append(c);
        }
        return sb.ToString();
    }

    public static void FilterUILable(Transform parent){
        UILabel[] lables = parent.GetComponentsInChildren<UILabel>(true);
        foreach(var v in lables){
          if(v!=null){
            v.text = GetLanguage(v.text);
          }
        }
    }
}
