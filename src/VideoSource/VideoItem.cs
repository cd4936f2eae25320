/*
 * Holds one video's title, address, thumbnail address, tags and description as plain settable
 * properties, with one read-only property that formats the tags for display.
 */
using System;
using System.Collections.Generic;

namespace VideoSource
{
    public class VideoItem
    {
        string _title;
        string _url;
        string _thumbURL;
        List<string> _tagList;
        string _description;

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string URL
        {
            get { return _url; }
            set { _url = value; }
        }

        public string ThumbURL
        {
            get { return _thumbURL; }
            set { _thumbURL = value; }
        }

        public List<string> TagList
        {
            get { return _tagList; }
            set { _tagList = value; }
        }

        /// <summary>
        /// Joins TagList behind a prefix and trims the trailing comma: tags a and b give "Tags :
        /// a,b", and an empty list gives "Tags : ".
        /// </summary>
        public string Tags
        {
            get
            {
                string s = "Tags : ";
                foreach (string tag in this.TagList)
                {

                    s += tag + ",";
                }

                s=s.TrimEnd(',');
                return s;
            }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }



    }
}
