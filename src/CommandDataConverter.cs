/*
 * Turns a server reply text into the CommandData tree that the rest of the client reads. LitJson
 * parses the text and Convert maps each node. Any failure is logged under the caller's context and
 * replaced by an empty bag, so callers never get null.
 */
using System;
using System.Collections;
using Astrolords.Datatypes;
using LitJson;
using UnityEngine;

namespace Assets.Scripts.Utilities
{
    public static class CommandDataConverter
    {
        /// <summary>
        /// A text that is not a JSON object is logged with the context and gives an empty bag.
        /// </summary>
        public static CommandData FromJsonStringToCommandData(string json, string context)
        {
            try
            {
                // A reply whose top level is an array or a plain value converts to something other
                // than CommandData, so the cast gives null and it is logged below.
                CommandData data = Convert(JsonMapper.ToObject(json)) as CommandData;
                if (data != null)
                {
                    return data;
                }
                Debug.LogError(context + ": not a JSON object: " + json);
            }
            catch (Exception e)
            {
                Debug.LogError(context + ": " + e.Message + ": " + json);
            }
            return new CommandData();
        }

        private static object Convert(JsonData json)
        {
            if (json == null)
            {
                return null;
            }
            if (json.IsObject)
            {
                CommandData data = new CommandData();
                foreach (string key in json.Keys)
                {
                    data[key] = Convert(json[key]);
                }
                return data;
            }
            if (json.IsArray)
            {
                ArrayList list = new ArrayList();
                for (int i = 0; i < json.Count; i++)
                {
                    list.Add(Convert(json[i]));
                }
                return list;
            }
            if (json.IsBoolean)
            {
                return (bool)json;
            }
            // Integers that fit an int become int and larger ones become long, so GetInt on a long
            // outside the int range throws. Fractions stay double.
            if (json.IsInt)
            {
                return (int)json;
            }
            if (json.IsLong)
            {
                return (long)json;
            }
            if (json.IsDouble)
            {
                return (double)json;
            }
            return (string)json;
        }
    }
}
