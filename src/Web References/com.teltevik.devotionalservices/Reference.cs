// The client of the devotional content web service (SOAP 1.1, document/literal), as Visual
// Studio generates it from the service's WSDL; only the three methods the app calls.
using System.Data;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace DrateRo.WelriTec.com.teltevik.devotionalservices
{
    [WebServiceBinding(Name = "WelriTecContentConfigSoap", Namespace = "http://tempuri.org/")]
    public partial class WelriTecContentConfig : SoapHttpClientProtocol
    {
        /// <summary>
        /// The attribute sets the SOAPAction header and a wrapped literal body: one
        /// GetDevotionalContentConfig element in the tempuri.org namespace, with one child per
        /// parameter, named after that parameter.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GetDevotionalContentConfig", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet GetDevotionalContentConfig(int ProjectID, string DateTime, string AppName, string AppPkgName, string UserID, string Param1, string Param2, string Param3, string Param4, string Param5, string Param6, string Param7, string Param8, string Param9)
        {
            // Invoke pairs these values with the method's parameters by position, so their order
            // must match the signature. It posts to the protocol's Url and blocks until the answer
            // arrives, and it throws a SoapException when the answer is a SOAP fault.
            object[] results = this.Invoke("GetDevotionalContentConfig", new object[] { ProjectID, DateTime, AppName, AppPkgName, UserID, Param1, Param2, Param3, Param4, Param5, Param6, Param7, Param8, Param9 });
            // The array holds the return value first. Here that is the
            // GetDevotionalContentConfigResult element, read back as a DataSet.
            return (DataSet)results[0];
        }

        [SoapDocumentMethod("http://tempuri.org/GetUserID", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet GetUserID(string PkgName)
        {
            // This is the same request pattern as above, with the package name as the only
            // argument.
            object[] results = this.Invoke("GetUserID", new object[] { PkgName });
            return (DataSet)results[0];
        }

        [SoapDocumentMethod("http://tempuri.org/ReportError", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void ReportError(string UserID, string DateTime, string AppName, string AppPkgName, string ClassName, string MethodName, int SongID, int IsPlaying, int PlayAll, int Repeat, int RepeatAll, int BottomContent, string ErrorDetails)
        {
            // No return value is read, but Invoke still waits for the response, so a failed report
            // reaches the caller as an exception.
            this.Invoke("ReportError", new object[] { UserID, DateTime, AppName, AppPkgName, ClassName, MethodName, SongID, IsPlaying, PlayAll, Repeat, RepeatAll, BottomContent, ErrorDetails });
        }
    }
}
