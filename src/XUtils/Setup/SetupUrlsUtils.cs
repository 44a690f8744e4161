using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;

namespace XUtils.Setup
{
    /// <summary>
    /// Setup class working with URl addresses
    /// </summary>
    internal class SetupUrlsUtils
    {
        /// <summary>
        /// Observable URls.
        /// </summary>
        public ObservableCollection<SetupUrlItem> Urls { get; set; } = [];

		/// <summary>
		/// Add one url item to the setup.
		/// </summary>
		/// <param name="enable"></param>
		/// <param name="name"></param>
		/// <param name="url"></param>
		public void Add(bool enable = false, string name = "---", string url = "-----")
        {
            // With the default arguments this adds a disabled placeholder entry.
            Urls.Add(new SetupUrlItem { Enable = enable, Name = name, Url = url });
        }

        /// <summary>
        /// Remove one url item.
        /// </summary>
        /// <param name="item">url item</param>
        public void Remove(SetupUrlItem item)
        {
            try
            {
                // ObservableCollection.Remove returns false for an item that is not in the list
                // rather than throwing.
                Urls.Remove(item);
            }
            catch 
            { }
        }

        /// <summary>
        /// Urls as one string separated by key string "||".
        /// </summary>
        public string UrlsAsString
        {
            get
            {
                // An empty list gives an empty string, which the setter ignores.
                if (Urls.Count == 0)
                {
                    return string.Empty;
                }
                StringBuilder sb = new StringBuilder();
                foreach (var url in Urls)
                {
                    // Records are separated by "||" and fields by "|", e.g. two items give
                    // "u1|n1|True||u2|n2|False".
                    if (sb.Length > 0)
                    {
                        sb.Append("||");
                    }
                    // Url and Name must not contain "|": they are written unescaped, and on
                    // reading, a record that does not split into exactly three parts is dropped.
                    sb.Append(url.Url).Append("|").Append(url.Name).Append("|").Append(url.Enable.ToString());
                }
                return sb.ToString();
            }
            set
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    // The list is replaced, so assigning the same string twice keeps one of each.
                    this.Urls.Clear();
                    var records = value.Split("||");

                    if (records != null && records.Length > 0)
                    {
                        foreach (string s in records)
                        {
                            var fields = s.Split("|");
                            if (fields.Length == 3)//URL
                            {
                                try
                                {
                                    // bool.Parse accepts "True" or "False" in any case; any other
                                    // text throws and only that record is skipped.
                                    this.Urls.Add(new SetupUrlItem { Url = fields[0], Name = fields[1], Enable = bool.Parse(fields[2]) });

                                }
                                catch { }
                            }
                        }
                    }
                }
            }
        }


    }

	/// <summary>
	/// Url setup item.
	/// </summary>
	internal class SetupUrlItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Url name 
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// URL adsress
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// New items start enabled unless Enable is set.
        /// </summary>
        bool enable = true;

        /// <summary>
        /// URL set enable.
        /// </summary>
        public bool Enable
		{
            get
            {
                return enable;
            }
            set
            {
                enable = value;
                // Raised on every assignment, even when the value does not change.
                OnPropertyChanged(nameof(Enable));
            }
        }

        /// <summary>
        /// Property change.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Raise property event
        /// </summary>
        /// <param name="propertyName"></param>
        public void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
