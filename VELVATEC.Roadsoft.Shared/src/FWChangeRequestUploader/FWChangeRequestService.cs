using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using DALRINOR.Roadsoft.Shared.FWChangeRequest;

namespace DALRINOR.Roadsoft.FWChangeRequestUploader
{
    /// <summary>
    /// Sends framework correction requests to the correction request service: an HTTP POST of the request as an
    /// XML document (the image in base64) to the URL of the application setting FWChangeRequestUploadUrl.
    /// </summary>
    public static class FWChangeRequestService
    {
        public const string UploadUrlSetting = "FWChangeRequestUploadUrl";

        /// <summary>The service on this machine (stubs/FWChangeRequestServer) when the setting is absent.</summary>
        public const string DefaultUploadUrl = "http://127.0.0.1:8087/fwchange/";

        public static string UploadUrl
        {
            get
            {
                string url = ConfigurationManager.AppSettings[UploadUrlSetting];
                // A missing, empty or whitespace-only setting falls back to the default. The
                // setting is read on every upload.
                return string.IsNullOrWhiteSpace(url) ? DefaultUploadUrl : url;
            }
        }

        /// <summary>True when the service accepted the request (a success status).</summary>
        public static async Task<bool> Upload(FWChangeRequestInfo info)
        {
            if (info == null)
                throw new ArgumentNullException(nameof(info));
            // A new client is used for each upload and disposed afterwards. Running past the 100 s
            // timeout throws rather than returning false.
            using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(100) })
            using (var content = new ByteArrayContent(Serialize(info)))
            {
                // Declares the same UTF-8 encoding the writer uses.
                content.Headers.ContentType = new MediaTypeHeaderValue("application/xml") { CharSet = "utf-8" };
                using (HttpResponseMessage response = await client.PostAsync(UploadUrl, content).ConfigureAwait(false))
                    return response.IsSuccessStatusCode;
            }
        }

        private static byte[] Serialize(FWChangeRequestInfo info)
        {
            var stream = new MemoryStream();
            // UTF-8 without a byte-order mark, so the body starts directly with the XML
            // declaration.
            using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) }))
            {
                writer.WriteStartElement("FWChangeRequest");
                // Null strings become empty elements, so every element is always present.
                writer.WriteElementString("Title", info.Title ?? string.Empty);
                writer.WriteElementString("Description", info.Description ?? string.Empty);
                // Keeps the value's Kind: a Local value carries its offset, and a Utc value ends
                // in Z.
                writer.WriteElementString("CreatedDate", XmlConvert.ToString(info.CreatedDate, XmlDateTimeSerializationMode.RoundtripKind));
                writer.WriteElementString("SubmittedDateUtc", XmlConvert.ToString(info.SubmittedDateUtc, XmlDateTimeSerializationMode.Utc));
                writer.WriteElementString("FrameworkVersion", info.FrameworkVersion ?? string.Empty);
                writer.WriteElementString("RoadsoftVersion", info.RoadsoftVersion ?? string.Empty);
                // Invariant culture keeps the number free of culture formatting. A null PRNo gives
                // an empty element.
                writer.WriteElementString("PRNo", info.PRNo?.ToString(CultureInfo.InvariantCulture) ?? string.Empty);
                writer.WriteElementString("RoadName", info.RoadName ?? string.Empty);
                writer.WriteElementString("Latitude", info.Latitude ?? string.Empty);
                writer.WriteElementString("Longitude", info.Longitude ?? string.Empty);
                writer.WriteStartElement("Contact");
                writer.WriteElementString("FirstName", info.FirstName ?? string.Empty);
                writer.WriteElementString("LastName", info.LastName ?? string.Empty);
                writer.WriteElementString("Email", info.Email ?? string.Empty);
                writer.WriteElementString("Employer", info.Employer ?? string.Empty);
                writer.WriteEndElement();
                writer.WriteStartElement("Image");
                writer.WriteAttributeString("Name", info.ImageName ?? string.Empty);
                // With no image, the Image element is empty but still carries its Name attribute.
                // Base64 turns every 3 bytes into 4 characters, so a 3000-byte image becomes 4000
                // characters.
                if (info.Image != null)
                    writer.WriteBase64(info.Image, 0, info.Image.Length);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            // Read after the using block, because disposing the writer flushes its buffered output
            // into the stream.
            return stream.ToArray();
        }
    }
}
