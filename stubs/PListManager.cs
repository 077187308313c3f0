// Stand-in for the PListManager plugin: reads and writes property lists through the plist-cil package, with
// dict <-> Hashtable, array <-> ArrayList, string, integer <-> int, real <-> float, true/false <-> bool.
using System;
using System.Collections;
using System.IO;
using System.Text;
using Claunia.PropertyList;
using UnityEngine;

public static class PListManager
{
    // xmlText is the plist's text. The top dict's entries replace the contents of plist (a new table if it is
    // null). The third argument is always false at the call sites and is ignored.
    public static bool ParsePListFile(string xmlText, ref Hashtable plist, bool flag)
    {
        if (PropertyListParser.Parse(Encoding.UTF8.GetBytes(xmlText)) is not NSDictionary dict) return false;
        plist ??= new Hashtable();
        plist.Clear();
        foreach (DictionaryEntry entry in (Hashtable)FromPlist(dict)) plist[entry.Key] = entry.Value;
        return true;
    }

    // Writes plist as an XML property list; false if the file can't be written.
    public static bool SavePlistToFile(string path, Hashtable plist)
    {
        try
        {
            PropertyListParser.SaveAsXml(ToPlist(plist), new FileInfo(path));
            return true;
        }
        catch (IOException e)
        {
            Debug.LogError("Plist not saved: " + e.Message);
            return false;
        }
    }

    static object FromPlist(NSObject value)
    {
        switch (value)
        {
            case NSDictionary dict:
                var table = new Hashtable();
                foreach (var pair in dict) table[pair.Key] = FromPlist(pair.Value);
                return table;
            case NSArray array:
                var list = new ArrayList();
                foreach (NSObject item in array) list.Add(FromPlist(item));
                return list;
            case NSString text:
                return text.Content;
            case NSNumber number:
                if (number.isBoolean()) return number.ToBool();
                if (number.isInteger()) return number.ToInt();
                return number.floatValue();
            default:
                return value.ToObject();
        }
    }

    static NSObject ToPlist(object value)
    {
        switch (value)
        {
            case Hashtable table:
                var dict = new NSDictionary();
                foreach (DictionaryEntry entry in table) dict.Add(entry.Key.ToString(), ToPlist(entry.Value));
                return dict;
            case IList list:
                var items = new NSObject[list.Count];
                for (int i = 0; i < items.Length; i++) items[i] = ToPlist(list[i]);
                return new NSArray(items);
            case string text:
                return new NSString(text);
            case bool flag:
                return new NSNumber(flag);
            case int or long:
                return new NSNumber(Convert.ToInt64(value));
            case float f:
                return new NSNumber((double)(decimal)f); // via decimal so 0.1f is written as 0.1
            case double d:
                return new NSNumber(d);
            default:
                return NSObject.Wrap(value);
        }
    }
}
