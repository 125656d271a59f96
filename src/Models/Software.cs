using System.Web.Script.Serialization;
using AutoUpdater.Library.Interfaces;

namespace AutoUpdater.Models
{
    public class Software : ISoftware
    {
        public string name { get; set; }
        public string client_version { get; set; }

        public bool IsEqual(ISoftware other)
        {
            return name == other.name && client_version == other.client_version;
        }

        public string ToJson()
        {
            return new JavaScriptSerializer().Serialize(this);
        }
    }
}
