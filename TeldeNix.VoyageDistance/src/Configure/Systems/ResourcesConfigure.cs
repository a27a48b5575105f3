/*
 * Keeps one ResourceManager behind a shared instance and uses it to look up strings. LoadConfigure
 * creates the manager from a base name in this assembly on the first call only. GetString then
 * looks up a key formed from the name plus a suffix, which is either passed in or taken from
 * Appender. Before loading, every lookup returns null.
 */
using System;
using System.Text;
using System.Resources;

namespace TeldeNix.VoyageDistance.Configure.Systems
{
	public class ResourcesConfigure
    {
        private static ResourcesConfigure resourcesConfigure;
        private ResourceManager rm;
        private string appender;

        public string Appender {
            get { return appender; }
            set { appender = value; }
        }

        private ResourcesConfigure() {
        }

        public static ResourcesConfigure Instance(){
            if(resourcesConfigure == null){
                resourcesConfigure = new ResourcesConfigure();
            }
            return resourcesConfigure;
        }

        public Object LoadConfigure(string conf) {
            // Only the first call's conf is used. Later calls return true without touching rm,
            // even when they pass a different base name.
            if (rm == null) {
                try
                {
                    rm = new System.Resources.ResourceManager(conf, this.GetType().Assembly);
                }
                catch (System.Resources.MissingManifestResourceException ex)
                {
                    Console.WriteLine(ex.Message);
                    rm = null;
                    throw ex;
                }
                catch (ArgumentException ex) {
                    Console.WriteLine(ex.Message);
                    rm = null;
                    throw ex;
                }
            }
            return true;
        }

        private Object SaveConfigure(string conf) {
            return null;
        }

        public string GetString(string name) {
            // Appender starts as null, and adding null to a string contributes nothing, so the
            // bare name is looked up. With Appender "_d", GetString("S_Tip") looks up "S_Tip_d".
            return GetString(name, Appender);
        }

        public string GetString(string name, string appender) {
            if (rm == null) {
                return null;
            }
            try
            {
                // ResourceManager.GetString resolves against the current UI culture. It returns
                // null when no entry has this key, rather than throwing.
                return rm.GetString(name + appender);
            }
            catch (ArgumentException ex) {
                Console.WriteLine(ex.Message);
                throw ex;
            }
            catch (System.Resources.MissingManifestResourceException ex)
            {
                Console.WriteLine(ex.Message);
                throw ex;
            }
        }
    }
}
