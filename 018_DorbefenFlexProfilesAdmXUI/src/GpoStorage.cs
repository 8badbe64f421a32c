/*
 * Loads, at construction, every .xml file in one directory as an IGpoContents and keeps the list.
 * A file whose parse throws is logged to the console and skipped, and a null result is dropped.
 * GpoStorageFactory only wraps the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dorbefen.FlexProfiles.AdmX.Data;

namespace Dorbefen.FlexProfiles.AdmX.UI
{
    public class GpoStorage
    {
        private string _dir;
        private List<IGpoContents> _gpos = new List<IGpoContents>();

        public GpoStorage(string dir)
        {
            _dir = dir;
            foreach (string file in Directory.GetFiles(dir))
            {
                // The extension check ignores case, so "policy.XML" is included.
                if (file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                {
                    string str = File.ReadAllText(file);
                    // Only parsing is inside the try. A failure in ReadAllText escapes the
                    // constructor.
                    try
                    {
                        IGpoContents gpo = GpoContentsFactory.ConstructFromString(str);
                        if (gpo != null)
                        {
                            _gpos.Add(gpo);
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
            }
        }

        public List<IGpoContents> Gpos
        {
            get
            {
                return _gpos;
            }
        }

        public List<string> GpoNames
        {
            get
            {
                List<string> ret = new List<string>();
                // A new list is built on each access, keeping first-seen order. GPOs that share a
                // name give one entry.
                foreach(IGpoContents gpo in _gpos)
                {
                    if(!ret.Contains(gpo.Name))
                    {
                        ret.Add(gpo.Name);
                    }
                }
                return ret;
            }
        }
    }

    public class GpoStorageFactory
    {
        public static GpoStorage GetGpoStorage(string path)
        {
            return new GpoStorage(path);
        }
    }
}
