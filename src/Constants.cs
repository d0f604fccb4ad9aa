/*
 * Holds the literal strings and numbers the provider shares: HTTP verbs, query keys, default
 * settings, option and variable key names, command names, URL path segments, header names and
 * error text. Other code reads them by nested path. For example, the DataLake RDB Extension
 * matches commands against Constants.ExecuteCommand.DataLake, and the CSV RestManager builds its
 * headers from Constants.HeaderKey.CSV. Classes nest by API type (CSV, JSON, DataLake), so one
 * literal can appear under several branches. The fields are static readonly rather than const, so
 * callers read each value from this assembly at run time instead of copying it in at compile time.
 */
using System;
using CaoProv.PELVITIA.SYNOTO.Extensions;

namespace CaoProv.PELVITIA.SYNOTO
{
    static public class Constants
    {
        /// <summary>
        /// RestManager.Get, Put, Post and Delete pass these to Fetch, which assigns them to
        /// HttpWebRequest.Method.
        /// </summary>
        static public class RESTMethod
        {
            static public readonly string Get = "GET";
            static public readonly string Put = "PUT";
            static public readonly string Post = "POST";
            static public readonly string Delete = "DELETE";
        }

        /// <summary>
        /// Query-string parameter names, with the leading $ as part of the key. If a key is encoded
        /// through Functions.ToQueryString, HttpUtility.UrlEncode turns the $ into %24.
        /// </summary>
        static public class QueryKeyName
        {
            static public class JSON
            {
                static public readonly string Date = "$date";
                static public readonly string Skip = "$skip";
                static public readonly string NumConv = "$numconv";
                static public class Normal
                {
                    static public readonly string Retain = "$retain";
                    static public readonly string Bulk = "$bulk";
                }
            }
            static public class DataLake
            {
                static public readonly string Top = "$top";
                static public readonly string Skip = "$skip";
                static public readonly string Filter = "$filter";
                static public readonly string OrderBy = "$orderby";
                static public readonly string Count = "$count";
                static public readonly string Bulk = "$bulk";
            }
        }

        /// <summary>
        /// Default values grouped like the option keys below: controller-level connection settings
        /// and extension-level API settings.
        /// </summary>
        static public class DefaultValue
        {
            static public class Controller
            {
                /// <summary>
                /// HttpWebRequest.Timeout, which Fetch sets from its timeout argument, is in
                /// milliseconds, so 30000 passed there means 30 seconds.
                /// </summary>
                static public readonly int Timeout = 30000;
                static public readonly string ProxyServer = "";
                static public readonly int ProxyPort = 0;
                static public readonly int ProxyPortSet = 80;
                static public readonly string ProxyUserName = "";
                static public readonly string ProxyPassword = "";
                static public readonly bool Insecure = false;
            }
            static public class Extension
            {
                static public readonly string APIVersion = "v1";
                /// <summary>
                /// APIType is the enum type brought in by the Extensions using directive, so this
                /// default is a typed value, not a string.
                /// </summary>
                static public readonly APIType APIType = APIType.JSON;

                static public class CSV
                {
                    /// <summary>
                    /// These two match the fallbacks Fetch writes when its nullable FormatCheck and
                    /// DataHeader are unset: format_check_flg "true" and receive_data_with_header
                    /// "false".
                    /// </summary>
                    static public readonly bool FormatCheck = true;
                    static public readonly bool DataHeader = false;
                    static public readonly string Option1 = "";
                    static public readonly string Option2 = "";
                    static public readonly string Option3 = "";
                }

                static public class JSON
                {
                    /// <summary>
                    /// The JSON API has two variants, Normal and EDGE, each with its own default
                    /// tenant ID and port.
                    /// </summary>
                    static public class Normal
                    {
                        static public readonly string TenantID = "YOUR_TENANT_ID";
                        static public readonly int Port = 31443;
                    }
                    static public class EDGE
                    {
                        static public readonly string TenantID = "SYNOTO";
                        static public readonly int Port = 8080;
                    }
                }
            }
        }

        /// <summary>
        /// Media types with charset parameters, suitable for the ContentType property RestManager
        /// copies onto the request.
        /// </summary>
        static public class ContentType
        {
            static public readonly string JSON = "application/json; charset=UTF-8";
            static public readonly string CSV = "text/csv; charset=UTF-8";
            static public readonly string TXT = "text/csv; charset=UTF-8";
            static public readonly string GZ = "application/gzip";
        }

        static public class Extension
        {
            static public readonly string CSV = "csv";
            static public readonly string TXT = "txt";
            static public readonly string BIN = "bin";
        }

        /// <summary>
        /// Names of settings that callers supply. Controller keys hold the connection settings that
        /// Extension.SetBaseRequestParam reads from the parent controller (BaseURL, Timeout, proxy,
        /// Insecure). Extension keys hold per-extension values such as credentials and API version.
        /// </summary>
        static public class OptionKey
        {
            static public class Controller
            {
                static public readonly string BaseURL = "BaseURL";
                static public readonly string Timeout = "Timeout";
                static public readonly string ProxyServer = "ProxyServer";
                static public readonly string ProxyPort = "ProxyPort";
                static public readonly string ProxyUserName = "ProxyUserName";
                static public readonly string ProxyPassword = "ProxyPassword";
                static public readonly string Insecure = "Insecure";
            }

            static public class Extension
            {
                /// <summary>
                /// APIType and APIVersion apply to every API type; the nested classes below hold
                /// keys that only one type uses.
                /// </summary>
                static public readonly string APIType = "APIType";
                static public readonly string APIVersion = "APIVersion";
                // CSV
                static public class CSV
                {
                    static public readonly string TenantID = "TenantID";
                    static public readonly string UserName = "UserName";
                    static public readonly string Password = "Password";
                }
                // JSON
                static public class JSON
                {
                    static public readonly string AccessCode = "AccessCode";
                    static public readonly string Port = "Port";
                }
                // DataLake
                static public class DataLake
                {
                    /// <summary>
                    /// The DataLake group carries both UserID/Password and APIKey;
                    /// SetBaseRequestParam copies all four onto the request model.
                    /// </summary>
                    static public readonly string TenantID = "TenantID";
                    static public readonly string UserID = "UserID";
                    static public readonly string Password = "Password";
                    static public readonly string APIKey = "APIKey";
                }
            }

            /// <summary>
            /// Key names for per-variable settings. They are separate from the controller and
            /// extension option keys above.
            /// </summary>
            static public class Variable
            {
                /// <summary>
                /// The field is named Command but its key text is "Type"; callers must use that
                /// text.
                /// </summary>
                static public readonly string Command = "Type";
                static public readonly string Date = "Date";

                // CSV
                static public class CSV
                {
                    static public readonly string TableID = "TableID";
                    static public readonly string FormatCheck = "FormatCheck";
                    static public readonly string DataHeader = "DataHeader";
                    static public readonly string Option1 = "Option1";
                    static public readonly string Option2 = "Option2";
                    static public readonly string Option3 = "Option3";
                }
                // JSON
                static public class JSON
                {
                    static public readonly string ResourcePath = "ResourcePath";
                    static public readonly string Compression = "Compression";
                    static public readonly string BodySkip = "Skip";
                    static public readonly string NumConv = "NumConv";
                    static public class Normal
                    {
                        static public readonly string Retain = "Retain";
                        static public readonly string BulkInsert = "BulkInsert";
                        static public readonly string MimeType = "MimeType";
                    }
                }
                // DataLake
                static public class DataLake
                {
                    static public readonly string ResourcePath = "ResourcePath";
                    static public readonly string BulkInsert = "BulkInsert";
                    static public readonly string Filter = "Filter";
                    static public class RDB
                    {
                        static public readonly string Accept = "Accept";
                        static public readonly string Doublequote = "DoubleQuote";
                    }
                }
            }
        }

        /// <summary>
        /// Extension.CreateCommandVariable compares a requested name to this case-insensitively and
        /// returns an IdentifierVariable on a match.
        /// </summary>
        static public class VariableName
        {
            static public readonly string ID = "ID";
        }

        /// <summary>
        /// Command names are matched with OrdinalIgnoreCase in Extension.Execute and
        /// CreateCommandVariable. JSON and DataLake share "RegistJSON", and JSON.Fetch's value is
        /// "REST", not "Fetch".
        /// </summary>
        static public class ExecuteCommand
        {
            // CSV
            static public class CSV
            {
                static public readonly string RegistCsv = "RegistCSV";
            }
            // JSON
            static public class JSON
            {
                static public readonly string Fetch = "REST";
                static public readonly string RegistJson = "RegistJSON";
                static public readonly string RegistCsv = "RegistCSV";
                static public readonly string RegistTxt = "RegistTXT";
                static public class Normal
                {
                    static public readonly string RegistBin = "RegistBIN";
                }
            }
            // DataLake
            static public class DataLake
            {
                static public readonly string RegistJSON = "RegistJSON";
                static public readonly string ReferenceLatestData = "ReferenceLatestData";
                static public readonly string ReferencePastData = "ReferencePastData";
                static public readonly string RetrieveData = "RetrieveData";
                static public readonly string RetrieveDataCount = "RetrieveDataCount";
                static public readonly string UpdateData = "UpdateData";
                static public readonly string DeleteData = "DeleteData";
            }
        }

        /// <summary>
        /// URL path segments, kept separate per API. DataLake adds a data-source kind that differs
        /// between NoSQL and RDB.
        /// </summary>
        static public class Path
        {
            // CSV
            static public class CSV
            {
                static public readonly string apiName = "csv";
                static public readonly string gp1 = "tables";
            }
            // DataLake
            static public class DataLake
            {
                static public readonly string gp1 = "api";
                static public readonly string apiKind = "core";
                static public class NoSQL
                {
                    static public readonly string dataSourceKind = "nosql";
                }
                static public class RDB
                {
                    static public readonly string dataSourceKind = "rdb";
                }
            }
        }

        /// <summary>
        /// HTTP header names. The CSV group is the set RestManager.Fetch adds to every CSV request.
        /// </summary>
        static public class HeaderKey
        {
            // HTTPヘッダーキー名
            static public readonly string authorization = "Authorization";
            // CSV
            static public class CSV
            {
                static public readonly string uid = "uid";
                static public readonly string userPassword = "userPassword";
                static public readonly string receive_data_type = "receive_data_type";
                static public readonly string receive_data_length = "receive_data_length";
                static public readonly string send_datetime = "send_datetime";
                static public readonly string format_check_flg = "format_check_flg";
                static public readonly string receive_data_with_header = "receive_data_with_header";
                static public readonly string option_1 = "option_1";
                static public readonly string option_2 = "option_2";
                static public readonly string option_3 = "option_3";
            }
            // DataLake
            static public class DataLake
            {
                /// <summary>
                /// Header name for the DataLake APIKey setting. The RDB subgroup adds the
                /// Doublequote flag header that matches the RDB DoubleQuote variable key.
                /// </summary>
                static public readonly string xApiKey = "X-Api-Key";
                static public class RDB
                {
                    static public readonly string xDoublequote = "X-Doublequote";
                }
            }
        }

        /// <summary>
        /// Authorization scheme words for the header named by HeaderKey.authorization: Bearer for
        /// JSON and Basic for DataLake.
        /// </summary>
        static public class HeaderValue
        {
            // JSONトークン
            static public class JSON
            {
                static public readonly string authorization = "Bearer";
            }
            // DataLake
            static public class DataLake
            {
                static public readonly string authorization = "Basic";
            }
        }

        static public class ErrorMessage
        {
            /// <summary>
            /// Message of the NotImplementedException that Extension.Execute and
            /// CreateCommandVariable throw for command names they don't recognize.
            /// </summary>
            static public readonly string NotImplemented = "The method or operation is not implemented.";
        }
    }
}
