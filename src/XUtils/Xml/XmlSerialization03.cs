using System.Text;
using System.Xml.Serialization;
using System.Xml;

namespace XUtils.Xml
{
	/// <summary>
	/// XML serializace objektů (dat)
	/// </summary>
	public class XmlSerialization03
	{
		/// <summary>
		/// Parametry formátování výstupu XML
		/// </summary>
		[Flags]
		public enum EnFormatParams
		{
			/// <summary>
			/// normal
			/// </summary>
			Normal = 0,
			/// <summary>
			/// Include XML declaration
			/// </summary>
			Declaration = 1,
			/// <summary>
			/// New line
			/// </summary>
			NewLine = 2,
			/// <summary>
			/// Formatting output (indent text)
			/// </summary>
			Format = 4,
		}
        #region public settings		        
        /// <summary>
        /// Show exceptions
        /// </summary>
        public static bool ShowExceptions { get; set; }
        #endregion
        #region public only
        /// <summary>
		/// Class data converted to Stream
		/// </summary>
		/// <typeparam name="T">Data of type T</typeparam>
		/// <param name="stream">Output stream</param>
		/// <param name="t">Data</param>
		/// <param name="param">XML formatting options</param>
		public static void ClassToXmlStream<T>(Stream stream, T t, EnFormatParams param = EnFormatParams.Normal) where T : class, new()
		{
			// Any failure is passed to ShowException and thrown on to the caller, since the stream
			// may hold partial output.
			try
			{
				// Normal (0) keeps the serializer's default writer; any other flag combination
				// builds explicit writer settings.
				if (param != EnFormatParams.Normal)
				{
					// Each flag maps to one setting on its own; without NewLine the line break is
					// an empty string, so Format alone indents without breaking lines.
					var settings = new XmlWriterSettings()
					{
						Indent = param.HasFlag(EnFormatParams.Format),
						OmitXmlDeclaration = !param.HasFlag(EnFormatParams.Declaration),
						NewLineChars = param.HasFlag(EnFormatParams.NewLine) ? "\n" : ""
					};
					// Encoding.UTF8 writes a byte-order mark; the StreamReader in ClassToXmlString
					// detects it and skips it.
					settings.Encoding = System.Text.Encoding.UTF8;

					// Disposing the writer flushes it into the stream, but the stream itself stays
					// open for the caller.
					using (var xwriter = XmlWriter.Create(stream, settings))
					{
						XmlSerializer xmls = new(typeof(T));
						// A single empty qualified name stops the default xsi and xsd namespace
						// declarations from being written on the root element.
						XmlSerializerNamespaces? namespaces = new(new[] { XmlQualifiedName.Empty });
						xmls.Serialize(xwriter, t, namespaces);
					}
				}
				else
				{
					var serializer = new XmlSerializer(typeof(T));
					serializer.Serialize(stream, t);
				}
			}
			catch (Exception ex)
			{
				ShowException("ClassToXmlStream<T>", ex.ToString());
				throw;
			}
		}
		/// <summary>
		/// Uloží datovou třídu do XML souboru.
		/// </summary>
		/// <typeparam name="T">Typ/struktura dat</typeparam>
		/// <param name="filePathName">jméno souboru</param>
		/// <param name="t">Data</param>
		/// <param name="param">XML formátovací parametry</param>
		public static void ClassToXmlFile<T>(string filePathName, T t, EnFormatParams param = EnFormatParams.Normal) where T : class, new()
		{
			// File.Create truncates an existing file, so a failed serialization leaves it empty or
			// partial, and the exception goes on to the caller.
			using (var s = File.Create(filePathName))
			{
				try
				{
					ClassToXmlStream(s, t, param);
				}
				catch (Exception ex)
				{
					ShowException("ClassToXmlFile<T>", ex.ToString());
					throw;
				}
			}
		}
		/// <summary>
		/// Converts object (data) of type T into a XML string.
		/// </summary>
		/// <typeparam name="T">Object T</typeparam>
		/// <param name="t">data</param>
		/// <param name="param">params</param>
		/// <returns>xml string</returns>
		public static string ClassToXmlString<T>(T t, EnFormatParams param = EnFormatParams.Normal) where T : class, new()
		{
			using var stream = new MemoryStream();
			try
			{
				ClassToXmlStream(stream, t, param);
				// The serializer leaves the position at the end, so without this rewind ReadToEnd
				// returns an empty string.
				stream.Position = 0;
				var sr = new StreamReader(stream);
				return sr.ReadToEnd();
			}
			catch (Exception ex)
			{
				ShowException("ClassToXmlString<T>", ex.ToString());
				// An empty string is the failure result.
				return string.Empty;
			}
		}
        /// <summary>
        /// Načte XML z a stream a deserializuje.
        /// </summary>
        /// <typeparam name="T">datová třída</typeparam>
        /// <param name="filePathName">soubor</param>
        /// <returns>data/typ (objekt) typu T</returns>
        public static T? XmlFileToClass<T>(string filePathName) where T : class, new()
        {
            try
            {
                // File.OpenRead throws for a missing or locked file; the outer catch turns that
                // into null without going through ShowException.
                using var stream = File.OpenRead(filePathName);
                try
                {
                    // XmlStreamToClass handles its own errors, so malformed XML yields default
                    // from there.
                    return XmlStreamToClass<T>(stream);
                }
                catch (Exception ex)
                {
                    ShowException("XmlFileToClass<T>", ex.ToString());
                    return default;
                }
            }
            catch
            {
                return default;
            }
        }
		/// <summary>
		/// Načte XML z a string a deserializuje.
		/// </summary>
		/// <typeparam name="T">datová třída</typeparam>
		/// <param name="str">string</param>
		/// <returns>data/typ (objekt) typu T</returns>
		public static T? XmlStringToClass<T>(string str) where T : class, new()
		{
			using Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(str));
			try
			{
				return XmlStreamToClass<T>(stream);
			}
			catch (Exception ex)
			{
				ShowException("XmlStringToClass<T>", ex.ToString());
				return default;
			}
		}

		/// <summary>
		/// XML stream convert to data object (T)
		/// </summary>
		/// <typeparam name="T">Data class</typeparam>
		/// <param name="stream">stream</param>
		/// <param name="showInvalidItems">Write exception to console</param>
		/// <returns>Data</returns>
		public static T? XmlStreamToClass<T>(Stream stream, bool showInvalidItems = false)
		{
			try
			{
				// T has no class constraint here, so for a value type the failure result is that
				// type's default, such as 0, and not null.
				var serializer = new XmlSerializer(typeof(T));
				// Objekt se tady načte jako typ/datová struktura T
				return (T?)serializer.Deserialize(stream);
			}
			catch (Exception ex)
			{
				ShowException("XmlStreamToClass<T>", ex.ToString());
				return default;
			}
		}
		/// <summary>
		/// XML mám v resources i/a jako objekt.
		/// </summary>
		/// <typeparam name="T">Class</typeparam>
		/// <param name="assembly">Assembly, odkud se načte</param>
		/// <param name="name">jméno objektu s cestou</param>
		/// <returns>Data</returns>
		public static T? ResourceLoadXmlClass<T>(System.Reflection.Assembly assembly, string name) where T : class, new()
		{
			using Stream? stream = assembly.GetManifestResourceStream(name);
            try
			{
				// GetManifestResourceStream returns null for an unknown name; deserializing that
				// throws inside XmlStreamToClass, which then returns default.
				return XmlStreamToClass<T>(stream);
			}
			catch (Exception ex)
			{
				ShowException("ResourceLoadXmlClass<T>", ex.ToString());
				return default;
			}
		}
        #endregion
        #region private
        /// <summary>
        /// Reporting is gated by ShowExceptions and never rethrows: ClassToXmlStream and
        /// ClassToXmlFile throw on after it, the other methods return default or an empty string.
        /// </summary>
        private static void ShowException(string classAndMethod, string text)
        {
            if (ShowExceptions)
            {
            }
        }
		#endregion
	}
}
