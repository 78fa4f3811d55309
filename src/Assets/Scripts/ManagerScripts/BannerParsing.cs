/*
 * Reads a text resource named bannerImages under aLocalFolder to collect image names and URLs for
 * one platform, and loads sprites from the same folder. aLocalFolder is prepended as-is, so it
 * must carry its own trailing separator, e.g. "Banners/" gives "Banners/bannerImages".
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace Assets.Scripts.ManagerScripts {
    public class BannerParsing{
       
        public static bool parseBannerScreenInfo(string aLocalFolder, string aPlatformName, out List<string> aImageList, out List<string> aUrlList) {

            string configPath = aLocalFolder + "bannerImages";
            aImageList = new List<string>();
            aUrlList = new List<string>();

            TextAsset textAsset = Resources.Load<TextAsset>(configPath);
            if (null != textAsset) {
                string fileText = textAsset.text;
                StringReader stringReader = new StringReader(fileText);

                string line = stringReader.ReadLine();
                while (null != line) {
                    // A line starting with aPlatformName (a prefix match) is a header. The next
                    // line holds comma-separated image names and the one after it the URLs. Every
                    // matching header appends to both lists.
                    if (line.StartsWith(aPlatformName)) {
                        line = stringReader.ReadLine();
                        if (null != line){
                            parseLine(ref aImageList, line);
                            line = stringReader.ReadLine();
                            if (null != line){
                                parseLine(ref aUrlList, line);
                            }
                        }
                    }
                    line = stringReader.ReadLine();
                }
                stringReader.Close();
                // True only when both lists got at least one entry; the filled lists are returned
                // through out either way.
                return 0 < aImageList.Count && 0 < aUrlList.Count;
            } else {
                return false;
            }
        }

        private static void parseLine(ref List<string> aList, string aLine) {
            // Entries are not trimmed and empty ones are kept: "a, b," gives "a", " b" and "".
            string[] lineSplit = aLine.Split(',');
            foreach (string entry in lineSplit) {
                aList.Add(entry);
            }
        }

        public static Sprite loadSprite(string aLocalFolder, string aSpriteName){

            return Resources.Load<Sprite>(aLocalFolder + aSpriteName);
        }
    }
}
