using System.Collections.Generic;

namespace AllInOneVideoFramework
{
    public class VideoItem
    {
        private string _Title;
        private string _Url;
        private string _ThumbURL;
        private List<string> _TagList;
        private string _Description;

        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        public string URL
        {
            get { return _Url; }
            set { _Url = value; }
        }

        public string ThumbURL
        {
            get { return _ThumbURL; }
            set { _ThumbURL = value; }
        }

        public List<string> TagList
        {
            get { return _TagList; }
            set { _TagList = value; }
        }

        /// <summary>
        /// This is read-only display text built from TagList, so changes to TagList show up on the
        /// next read. Example: tags "a" and "b" give "Tags : a,b". With no tags the result is
        /// "Tags : ", because only trailing commas are trimmed.
        /// </summary>
        public string Tags {
            get {
                string tagsList = "Tags : ";
                foreach (var item in TagList)
	            {
                    tagsList = tagsList + item + ",";
                }
                tagsList = tagsList.TrimEnd(',');
                return tagsList;
            } 
        }

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
    }
}
