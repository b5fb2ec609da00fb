/*
 * Holds request and reply fields in one dictionary. Senders fill it with the typed setters and
 * serialize it with ToJson. Replies are built by CommandDataConverter and read back through
 * getters that fall back to a default instead of throwing on a missing key. Nested bags and
 * ArrayLists make trees that Write walks recursively.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

namespace Astrolords.Datatypes
{
    /// <summary>
    /// A key/value bag sent to and received from the game server. Objects read from a reply are
    /// CommandData, arrays are ArrayLists.
    /// </summary>
    public class CommandData
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public CommandData()
        {
        }

        /// <summary>
        /// The command name goes under cmd, which NetworkCommandsProcessor later reads back from
        /// the reply to pick an event.
        /// </summary>
        public CommandData(ServerCommand command)
        {
            SetString("cmd", command.ToString());
        }

        /// <summary>
        /// Reading a missing key gives null rather than throwing. Writing stores any object,
        /// including null, which every getter then treats like a missing key.
        /// </summary>
        public object this[string key]
        {
            get { return ContainsKey(key) ? _values[key] : null; }
            set { _values[key] = value; }
        }

        public bool ContainsKey(string key)
        {
            return _values.ContainsKey(key);
        }

        public void SetString(string key, string value)
        {
            _values[key] = value;
        }

        public void SetInt(string key, int value)
        {
            _values[key] = value;
        }

        public void SetBool(string key, bool value)
        {
            _values[key] = value;
        }

        public void SetArray(string key, ArrayList value)
        {
            _values[key] = value;
        }

        /// <summary>
        /// An empty string when the key is missing.
        /// </summary>
        public string GetString(string key)
        {
            object value = this[key];
            // Any stored value is turned into text: an int 5 gives "5", and a nested bag gives its
            // JSON through ToString.
            return value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public bool GetBool(string key)
        {
            object value = this[key];
            // Only a stored bool counts, so the text "true" or the number 1 reads as false.
            return value is bool && (bool)value;
        }

        public int GetInt(string key)
        {
            object value = this[key];
            // Text and other numbers are converted: "12" gives 12, a double 2.5 rounds to 2 and
            // 3.5 to 4, and text that is not a number throws.
            return value == null ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public float GetFloat(string key)
        {
            object value = this[key];
            return value == null ? 0f : Convert.ToSingle(value, CultureInfo.InvariantCulture);
        }

        public ArrayList GetArray(string key)
        {
            // A missing key or a value of another type gives a new empty list that is not stored,
            // so callers can loop without null checks.
            return this[key] as ArrayList ?? new ArrayList();
        }

        public CommandData GetData(string key)
        {
            return this[key] as CommandData ?? new CommandData();
        }

        public IEnumerable<string> Keys
        {
            get { return _values.Keys; }
        }

        public string ToJson()
        {
            JsonWriter writer = new JsonWriter();
            Write(writer, this);
            return writer.ToString();
        }

        public override string ToString()
        {
            return ToJson();
        }

        /// <summary>
        /// Values are written by their runtime type. Anything not listed, such as an enum, is
        /// written as the text of its ToString.
        /// </summary>
        private static void Write(JsonWriter writer, object value)
        {
            if (value == null)
            {
                writer.Write(null);
            }
            else if (value is CommandData)
            {
                writer.WriteObjectStart();
                foreach (KeyValuePair<string, object> pair in ((CommandData)value)._values)
                {
                    writer.WritePropertyName(pair.Key);
                    Write(writer, pair.Value);
                }
                writer.WriteObjectEnd();
            }
            else if (value is IList)
            {
                writer.WriteArrayStart();
                foreach (object item in (IList)value)
                {
                    Write(writer, item);
                }
                writer.WriteArrayEnd();
            }
            else if (value is bool)
            {
                writer.Write((bool)value);
            }
            else if (value is int)
            {
                writer.Write((int)value);
            }
            else if (value is long)
            {
                writer.Write((long)value);
            }
            else if (value is float || value is double)
            {
                writer.Write(Convert.ToDouble(value));
            }
            else
            {
                writer.Write(value.ToString());
            }
        }
    }
}
