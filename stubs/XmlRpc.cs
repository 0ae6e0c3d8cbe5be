// Stand-in for XML-RPC.NET, which no package registry serves: a proxy over an interface whose
// [XmlRpcMethod] methods POST an XML-RPC methodCall and return the response's value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Security;
using System.Text;
using System.Xml;

namespace CookComputing.XmlRpc
{
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
    public class XmlRpcUrlAttribute : Attribute
    {
        public XmlRpcUrlAttribute(string uri)
        {
            Uri = uri;
        }

        public string Uri;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class XmlRpcMethodAttribute : Attribute
    {
        public XmlRpcMethodAttribute(string method)
        {
            Method = method;
        }

        public string Method;
    }

    public interface IXmlRpcProxy
    {
        string Url { get; set; }
        ICredentials Credentials { get; set; }
        int Timeout { get; set; }
    }

    public class XmlRpcProxyGen
    {
        public static object Create(Type itf)
        {
            return new XmlRpcRealProxy(itf).GetTransparentProxy();
        }
    }

    class XmlRpcRealProxy : RealProxy
    {
        public XmlRpcRealProxy(Type itf) : base(itf)
        {
            XmlRpcUrlAttribute url = (XmlRpcUrlAttribute)Attribute.GetCustomAttribute(itf, typeof(XmlRpcUrlAttribute));
            mProperties["Url"] = url == null ? null : url.Uri;
            mProperties["Credentials"] = null;
            mProperties["Timeout"] = 100000;
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            MethodInfo method = (MethodInfo)call.MethodBase;
            try
            {
                object result = null;
                if (method.Name.StartsWith("get_"))
                    result = mProperties[method.Name.Substring(4)];
                else if (method.Name.StartsWith("set_"))
                    mProperties[method.Name.Substring(4)] = call.Args[0];
                else
                    result = Call(method, call.Args);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
            catch (Exception ex)
            {
                return new ReturnMessage(ex, call);
            }
        }

        object Call(MethodInfo method, object[] args)
        {
            XmlRpcMethodAttribute attr = (XmlRpcMethodAttribute)Attribute.GetCustomAttribute(method, typeof(XmlRpcMethodAttribute));
            StringBuilder body = new StringBuilder("<?xml version=\"1.0\"?><methodCall><methodName>");
            body.Append(SecurityElement.Escape(attr == null ? method.Name : attr.Method));
            body.Append("</methodName><params>");
            foreach (object arg in args)
            {
                // Only int and string arguments are encoded here, and any other type fails the
                // string cast; XML-RPC.NET also sends booleans, doubles, dates, arrays and
                // structs.
                body.Append(arg is int
                    ? "<param><value><i4>" + arg + "</i4></value></param>"
                    : "<param><value><string>" + SecurityElement.Escape((string)arg) + "</string></value></param>");
            }
            body.Append("</params></methodCall>");

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create((string)mProperties["Url"]);
            request.Method = "POST";
            request.ContentType = "text/xml";
            request.Credentials = (ICredentials)mProperties["Credentials"];
            request.Timeout = (int)mProperties["Timeout"];
            byte[] data = Encoding.UTF8.GetBytes(body.ToString());
            using (Stream stream = request.GetRequestStream())
                stream.Write(data, 0, data.Length);

            XmlDocument response = new XmlDocument();
            using (WebResponse webResponse = request.GetResponse())
            using (Stream stream = webResponse.GetResponseStream())
                response.Load(stream);

            XmlElement fault = (XmlElement)response.SelectSingleNode("/methodResponse/fault/value");
            // Here a fault becomes a plain Exception holding only faultString; XML-RPC.NET throws
            // XmlRpcFaultException, which keeps the fault code as well.
            if (fault != null)
                throw new Exception((string)((Hashtable)Parse(fault, null))["faultString"]);
            return Parse((XmlElement)response.SelectSingleNode("/methodResponse/params/param/value"), method.ReturnType);
        }

        static object Parse(XmlElement value, Type type)
        {
            XmlElement typed = value.FirstChild as XmlElement;
            if (typed == null)
                return value.InnerText;
            switch (typed.Name)
            {
                case "i4":
                case "int":
                    return int.Parse(typed.InnerText, CultureInfo.InvariantCulture);
                case "boolean":
                    return typed.InnerText == "1";
                case "double":
                    return double.Parse(typed.InnerText, CultureInfo.InvariantCulture);
                case "dateTime.iso8601":
                    return DateTime.ParseExact(typed.InnerText, "yyyyMMdd'T'HH:mm:ss", CultureInfo.InvariantCulture);
                case "array":
                    XmlNodeList items = typed.SelectNodes("data/value");
                    Type itemType = type != null && type.IsArray ? type.GetElementType() : typeof(object);
                    Array array = Array.CreateInstance(itemType, items.Count);
                    for (int i = 0; i < items.Count; i++)
                        array.SetValue(Parse((XmlElement)items[i], itemType), i);
                    return array;
                case "struct":
                    // A struct always becomes a Hashtable here, whatever the declared return type;
                    // XML-RPC.NET can fill a declared struct or class.
                    Hashtable members = new Hashtable();
                    foreach (XmlElement member in typed.SelectNodes("member"))
                        members[member["name"].InnerText] = Parse(member["value"], null);
                    return members;
                // base64 falls to this case and comes back as its text, unlike XML-RPC.NET, which
                // decodes it to a byte array.
                default:
                    return typed.InnerText;
            }
        }

        Dictionary<string, object> mProperties = new Dictionary<string, object>();
    }
}
