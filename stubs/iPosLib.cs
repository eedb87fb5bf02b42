// Stand-in for the outside iPosLib client of an iPos point-of-sale server: reads its documents and
// their lines over HTTP as JSON (see stubs/iPosServer for the server it talks to here).
using System.Collections.Generic;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace iPosLib
{
    public class RemoteRef
    {
        public int remote_id;
    }

    public class DocInfo
    {
        public string _id;
        public int remote_id;
        public int number;
        public string shift;
        public string posid;
        public int year;
        public int month;
        public int dayofmonth;
        public string description;
        public RemoteRef customer;
        public RemoteRef payment;
        public RemoteRef definition;

        internal static T Get<T>(string serwer, string path)
        {
            using (var web = new WebClient { Encoding = Encoding.UTF8 })
                return JsonConvert.DeserializeObject<T>(web.DownloadString(serwer.TrimEnd('/') + path));
        }

        public static List<DocInfo> getList(string serwer, string path)
        {
            return Get<List<DocInfo>>(serwer, path);
        }
    }

    public class LineInfo
    {
        public int lp;
        public int article_remote_id;
        public string name;
        public string description;
        public string um;
        public double quantity;
        public decimal orginal_price;
        public decimal price;
        public decimal tax;
        public decimal value;
        public bool storno;

        public static List<LineInfo> getListForDocument(string serwer, string doc_id)
        {
            return DocInfo.Get<List<LineInfo>>(serwer, "/document/" + WebUtility.UrlEncode(doc_id) + "/lines");
        }
    }
}
