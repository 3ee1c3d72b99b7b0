/*
 * Loads a tab-separated config text into a static table that maps each lower-cased key to its list
 * of values, then serves those values as strings, ints or floats. Init must run before any getter,
 * because KeyExists reads the table directly; WaitUntilReady lets a coroutine wait for that.
 * Lookups ignore case because the key is lowered both when stored and when read.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dravevia {
    public static class ConfigHandler {
            
        static Dictionary<string, string[]> m_Dictionary = null;
        public static bool isReady { get { return (m_Dictionary != null); } }
        
        public static void Init(TextAsset file) {
            
            Dictionary<string, string[]> dictionary = new Dictionary<string, string[]>();
            
            if(file == null) {
                // default name
                string filename = "config";

                // With no file given, loads the TextAsset named "config" from Resources.
                file = Resources.Load(filename, typeof(TextAsset)) as TextAsset;
            }
            
            string[] lines = TextUtils.Lines(file.text);
            
            foreach(string line in lines) {
                // skip comments
                if(line.StartsWith("//")) {
                    continue;
                }
                
                // Splitting on tabs and dropping empty entries makes a run of tabs act as one
                // separator: "speed\t\t3\t4" gives key "speed" and values "3" and "4".
                string[] tokens = line.Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                
                int numTokens = tokens.Length;
                // signifies we got something with atleast 1 key followed by value(s)
                if(numTokens > 1) {
                    string key = tokens[0].ToLower();  // store as lower
                    
                    string[] values = new string[numTokens-1];
                    for(int i = 1; i < numTokens; ++i) {
                        values[i-1] = tokens[i];
                    }
                    
                    // Dictionary.Add throws on a repeated key, so the same key on two lines, in
                    // any case, stops Init before m_Dictionary is set.
                    dictionary.Add(key, values);
                }
                else if(numTokens == 1) {
                    // Blank lines give no tokens and are skipped silently; a key with no values is
                    // only warned about and left out.
                    Dev.LogWarning("ConfigHandler: Line with only 1 token: " + line);
                }
            }
            
            // Set only once every line is read, so isReady never reports a partial table.
            m_Dictionary = dictionary;
        }
        
        public static bool KeyExists(string key) {
            key = key.ToLower();
            return m_Dictionary.ContainsKey(key);
        }

        public static string GetString(string key) {
            return GetString(key, 0);
        }
        
        public static string GetString(string key, int index) {
            
            if(KeyExists(key)) {
                
                key = key.ToLower();
                
                string[] data = m_Dictionary[key];
                // index must be below the number of values for the key. For example, index 2 on a
                // two-value key throws.
                return data[index];
            }
            else {
                // A missing key gives an empty string, which the int and float getters then parse
                // to 0.
                return string.Empty;
            }
        }
        
        public static int GetInt(string key) {
            return GetInt(key, 0);
        }
        
        public static int GetInt(string key, int index) {
            string value = GetString(key, index);
            
            int n = 0;
            // TryParse leaves 0 on failure and its result is ignored, so "abc" and a missing key
            // both give 0.
            int.TryParse(value, out n);
            return n;
        }

        public static float GetFloat(string key) {
            return GetFloat(key, 0);
        }
        
        public static float GetFloat(string key, int index) {
            string value = GetString(key, index);
            
            float n = 0.0f;
            // The same fallback applies here: text that does not parse gives 0.0.
            float.TryParse(value, out n);
            return n;
        }
        
        public static IEnumerator WaitUntilReady() {
            // Yields one frame at a time until Init has published the table.
            while(!isReady) { 
                yield return null;
            } 
        }
    }
}
