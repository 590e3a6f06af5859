/*
 * Loads the settings by deserializing config\configuration.xml, found under the directory of the
 * first command-line argument (the executable path), into an APPConfig. A missing or malformed
 * file raises an exception to the caller.
 */
using System;
using System.IO;
using System.Windows;
using System.Xml.Serialization;


namespace MHFNCV
{
    public class AppConfigAccess
    {

        public static APPConfig AppConfigRead()
        {
            string pathName;
            string iniName;
            string iniPath;
            APPConfig appConfig;


            try
            {
                pathName = System.IO.Path.GetDirectoryName(System.Environment.GetCommandLineArgs()[0]);

                iniName = "configuration.xml";
                iniPath = pathName + "\\config\\" + iniName;

                appConfig = IniFile.GetAppConfig<APPConfig>(iniPath);
                                
            }
            catch (Exception)
            {
                throw;
            }


            return appConfig;
        }
    }
}
