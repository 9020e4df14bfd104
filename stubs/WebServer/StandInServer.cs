// Stand-in for the maker's web servers (OMT, Connect, IT services, SSO, geolocation, downloads):
// listens on 127.0.0.1 and computes each answer from the data folder it is given. No sign-in is
// ever made (every sign-in call answers 401, no account), shop orders stay unpaid, and a path it
// does not know answers 404.
//
// Data folder: units.json (the units it knows: unitId, partNumber, softwareVersion, deviceModel,
// serialNumber, manuals with urls relative to the server, uploads: the FIT data type names its sync uploads), software.json (the software it offers: partNumber, version,
// productName, dataType (the device XML's data type that says where it goes), locale (a language's software: its language pack), isPrimaryFirmware, severity, releaseNotes, file (a primary
// firmware file is wrapped as the software update strips it), marine), maps.json (the maps it
// offers: partNumber (of the device), mapPartNumber, contentType (the device's data type for it), displayName, mapType,
// majorVersion, minorVersion, file), charts.json (the
// chart cards it knows: gma, identifier, name), apps.json (the Connect IQ apps queued per unitId), messages.json (the
// Connect queue per unitId: device messages, given only to a request with a bearer token, which only a test's own sign-in adds),
// applications.json (this program's own releases: applicationName, version, isRequiredUpdate, canInstallSilently, file),
// error-report-codes.json (the reference codes support gave out for a log collection), consents.json
// (the consent texts by consent type), gemini.json (the Gemini map sections offered per device part number:
// mapImagePartNumber, regionPartNumber, contentType, productGroupCode/Name, majorVersion, minorVersion, file, replaces),
// garage.json (the garage's collections, vehicles and voices by kind: id, displayName, description, file, image,
// previews, collectionItemIds), files/ (the files it serves under /files/). Uploads are kept by content while it runs, so a file
// sent twice is reported a duplicate; map and Gemini section activations unlock nothing (nothing is paid).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Stubs.WebServer
{
    public class StandInServer : IDisposable
    {
        private readonly string _dataFolder;
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, string> _orders = new Dictionary<string, string>();
        private readonly HashSet<string> _uploads = new HashSet<string>();
        private static readonly HashSet<string> IdCollections = new HashSet<string> { "units", "gmas", "orders", "devices", "charts", "cards", "products", "users", "consents", "applications" };

        public StandInServer(string dataFolder, int port)
        {
            _dataFolder = Path.GetFullPath(dataFolder);
            BaseUrl = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(BaseUrl);
        }

        public string BaseUrl { get; }

        public void Start()
        {
            _listener.Start();
            Task.Run(ListenAsync);
        }

        public void Dispose() => _listener.Close();

        private async Task ListenAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }

                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                var path = context.Request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
                if (path[0] == "files" && path.Length == 2)
                {
                    SendFile(context, Path.Combine(_dataFolder, "files", Path.GetFileName(path[1])));
                    return;
                }

                string requestBody;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    requestBody = reader.ReadToEnd();
                }

                var (status, body) = Route(context.Request.HttpMethod, path, context.Request.QueryString, requestBody, context.Request.Headers["Authorization"] != null);
                Send(response, status, Json.Write(body));
            }
            catch (Exception ex)
            {
                Send(response, 500, Json.Write(new Dictionary<string, object> { ["error"] = ex.Message }));
            }
        }

        private (int Status, object Body) Route(string method, string[] path, System.Collections.Specialized.NameValueCollection query, string body, bool signedIn)
        {
            // The segment after a collection's name is an id: units/3987654321, gmas/ABC, orders/12.
            var isId = path.Select((segment, i) => i > 1 && IdCollections.Contains(path[i - 1])).ToArray();
            var route = string.Join("/", path.Skip(1).Select((segment, i) => isId[i + 1] ? "{id}" : segment));
            var id = path.Where((segment, i) => isId[i]).FirstOrDefault();
            switch (path[0] + "/" + route)
            {
                case "omt/device-software/units/{id}/updates":
                    return (200, SoftwareUpdates(id, query["partNumber"], query["softwareVersion"]));
                case "omt/device-software/marine":
                    return (200, new Dictionary<string, object> { ["updates"] = Software().Where(s => Get(s, "marine") is true).Select(SoftwareUpdate).ToList() });
                case "omt/unit-service/units/{id}/display-info":
                    var unit = Unit(id);
                    return unit == null ? NotFound($"unit {id}") : (200, new Dictionary<string, object> { ["deviceModel"] = Get(unit, "deviceModel"), ["serialNumber"] = Get(unit, "serialNumber"), ["connectSupport"] = Get(unit, "connectSupport") ?? "None" });
                case "omt/unit-service/units/{id}/manuals":
                    return Unit(id) == null ? NotFound($"unit {id}") : (200, ((Get(Unit(id), "manuals") as List<object>) ?? new List<object>())
                        .OfType<Dictionary<string, object>>().Select(m => new Dictionary<string, object> { ["name"] = Get(m, "name"), ["url"] = BaseUrl + Get(m, "url") }).ToList());
                case "it/connect-iq/units/{id}/apps":
                    return (200, (Json.ReadFile(Path.Combine(_dataFolder, "apps.json")) as Dictionary<string, object>)?.Where(p => p.Key == id).Select(p => p.Value).FirstOrDefault() ?? new List<object>());
                case "omt/shop-service/orders":
                    var orderId = Guid.NewGuid().ToString("N");
                    lock (_orders) _orders[orderId] = "NEW";
                    return (200, new Dictionary<string, object> { ["orderId"] = orderId, ["checkoutUrl"] = BaseUrl + "buy/checkout/" + orderId });
                case "omt/shop-service/orders/{id}":
                case "omt/shop-service/orders/{id}/scr-ids":
                    lock (_orders)
                    {
                        return _orders.TryGetValue(id, out var state)
                            ? (200, new Dictionary<string, object> { ["orderId"] = id, ["orderStatus"] = state, ["scrIds"] = new List<object>() })
                            : NotFound($"order {id}");
                    }
                case "omt/universal-maps/updates":
                    return (200, MapUpdates(body));
                case "omt/marine-chart-service/gmas/{id}":
                    var chart = Data("charts.json").FirstOrDefault(c => (string)Get(c, "gma") == id);
                    return chart == null ? NotFound($"card {id}") : (200, chart);
                case "geolocation/geolocation":
                    return (200, new Dictionary<string, object> { ["country"] = "US" });
                case "omt/map-update-service/units/{id}/updates":
                    return (200, UnitMapUpdates(Unit(id)));
                case "omt/map-update-service/units/{id}/activations":
                    // Nothing is paid here, so an activation unlocks nothing.
                    return (200, new Dictionary<string, object>());
                case "omt/garage-service/collections":
                case "omt/garage-service/vehicles":
                case "omt/garage-service/voices":
                    return (200, GarageContent(path[2]));
                case "web-install/map-update":
                    return (200, ExternalMapUpdate(body));
                case "omt/gemini-service/units/{id}/updates":
                    return (200, GeminiUpdates(body));
                case "omt/gemini-service/units/{id}/activations":
                    // Gemini map sections: likewise unpaid, no contents unlocked.
                    return (200, new Dictionary<string, object> { ["contentsUnlocks"] = new List<object>() });
                case "omt/upload-config-service/units/{id}/settings":
                    return Unit(id) == null ? NotFound($"unit {id}") : (200, UploadSettings(Unit(id)));
                case "sync/upload-service/upload":
                    return Upload(body);
                case "omt/application-service/error-reports":
                    return ErrorReport(body);
                case "connect/consent-service/consents/{id}/content":
                    // The texts of a consent are no one's account data: served from consents.json by type.
                    var consents = Json.ReadFile(Path.Combine(_dataFolder, "consents.json")) as Dictionary<string, object>;
                    return consents != null && consents.TryGetValue(id, out var content) ? (200, content) : NotFound($"consent {id}");
                case "connect/device-service/devices/{id}/messages" when signedIn:
                    // The Connect queue: only a caller that a test signed in gets it; any other gets the 401 below.
                    var queue = (Json.ReadFile(Path.Combine(_dataFolder, "messages.json")) as Dictionary<string, object>)?.Where(p => p.Key == id).Select(p => p.Value).FirstOrDefault();
                    return (200, new Dictionary<string, object> { ["serviceHost"] = BaseUrl, ["messages"] = queue ?? new List<object>() });
                case "omt/application-service/applications/{id}/updates":
                    return (200, ApplicationUpdate(id, query["version"]));
                case "omt/app-config":
                    return (200, Json.ReadFile(Path.Combine(_dataFolder, "app-config.json")) ?? new List<object>());
            }

            // Sign-in, account and purchase calls: no account is signed in here.
            if (path[0] == "sso" || route.Contains("customer") || path[0] == "connect" || path[0] == "it")
            {
                return (401, new Dictionary<string, object> { ["error"] = "no account is signed in" });
            }

            return NotFound(method + " /" + string.Join("/", path));
        }

        /// <summary>
        /// The software listed for the unit's part number whose version is newer than the one the
        /// unit runs; none for a unit the data does not list.
        /// </summary>
        private object SoftwareUpdates(string unitId, string partNumber, string softwareVersion)
        {
            var unit = Unit(unitId);
            var updates = new List<object>();
            if (unit != null)
            {
                partNumber = partNumber ?? (string)Get(unit, "partNumber");
                var current = ParseVersion(softwareVersion ?? (string)Get(unit, "softwareVersion"));
                updates.AddRange(Software()
                    .Where(s => string.Equals((string)Get(s, "partNumber"), partNumber, StringComparison.OrdinalIgnoreCase) && ParseVersion((string)Get(s, "version")) > current)
                    .Select(SoftwareUpdate));
            }

            return new Dictionary<string, object> { ["updates"] = updates };
        }

        /// <summary>
        /// The newest release of the application (applications.json) above the version it runs, with its file to download
        /// from here; null when it runs the newest.
        /// </summary>
        private object ApplicationUpdate(string applicationName, string version)
        {
            var release = Data("applications.json").Where(a => (string)Get(a, "applicationName") == applicationName && ParseVersion((string)Get(a, "version")) > ParseVersion(version))
                .OrderByDescending(a => ParseVersion((string)Get(a, "version"))).FirstOrDefault();
            if (release == null)
            {
                return null;
            }

            var file = Path.Combine(_dataFolder, "files", (string)Get(release, "file"));
            return new Dictionary<string, object>
            {
                ["versionNumber"] = Get(release, "version"),
                ["isRequiredUpdate"] = Get(release, "isRequiredUpdate") ?? false,
                ["canInstallSilently"] = Get(release, "canInstallSilently") ?? false,
                ["fileUrl"] = new Dictionary<string, object> { ["url"] = BaseUrl + "files/" + Uri.EscapeDataString(Path.GetFileName(file)), ["isRelative"] = false, ["md5"] = Md5(file), ["size"] = new FileInfo(file).Length }
            };
        }

        private object SoftwareUpdate(Dictionary<string, object> software)
        {
            var file = Path.Combine(_dataFolder, "files", (string)Get(software, "file"));
            var url = BaseUrl + "files/" + Uri.EscapeDataString(Path.GetFileName(file));
            return new Dictionary<string, object>
            {
                ["partNumber"] = Get(software, "partNumber"),
                ["version"] = Get(software, "version"),
                ["semanticVersion"] = Get(software, "version"),
                ["displayVersion"] = Get(software, "version"),
                ["productName"] = Get(software, "productName"),
                ["dataType"] = Get(software, "dataType"),
                ["locale"] = Get(software, "locale"),
                ["isPrimaryFirmware"] = Get(software, "isPrimaryFirmware") ?? false,
                ["severity"] = Get(software, "severity"),
                ["releaseNotes"] = Get(software, "releaseNotes") ?? new List<object>(),
                ["installation"] = new Dictionary<string, object> { ["fileName"] = Path.GetFileName(file), ["isRestartRequired"] = false },
                ["deliverable"] = new Dictionary<string, object>
                {
                    ["downloadUrl"] = url,
                    ["secureDownloadUrl"] = url,
                    ["sizeInBytes"] = new FileInfo(file).Length,
                    ["md5"] = Md5(file)
                }
            };
        }

        /// <summary>
        /// The maps listed for the part number in the device description (GDXML) that the request
        /// sends, each with its file to download from here.
        /// </summary>
        private object MapUpdates(string body)
        {
            var deviceXml = (string)Get((Json.Parse(body) as Dictionary<string, object>) ?? new Dictionary<string, object>(), "deviceXml") ?? string.Empty;
            var partNumber = System.Text.RegularExpressions.Regex.Match(deviceXml, "<PartNumber>([^<]*)</PartNumber>").Groups[1].Value;
            var maps = Data("maps.json").Where(m => string.Equals((string)Get(m, "partNumber"), partNumber, StringComparison.OrdinalIgnoreCase)).Select(m =>
            {
                var file = Path.Combine(_dataFolder, "files", (string)Get(m, "file"));
                var deliverable = new Dictionary<string, object> { ["url"] = "files/" + Uri.EscapeDataString(Path.GetFileName(file)), ["type"] = "File", ["md5"] = Md5(file), ["sizeInBytes"] = new FileInfo(file).Length };
                return new Dictionary<string, object>
                {
                    ["displayName"] = Get(m, "displayName"),
                    ["mapType"] = Get(m, "mapType"),
                    ["release"] = new Dictionary<string, object> { ["productGroupName"] = Get(m, "displayName"), ["majorVersion"] = Get(m, "majorVersion"), ["minorVersion"] = Get(m, "minorVersion") },
                    ["downloadHosts"] = new Dictionary<string, object> { ["foregroundPrimaryHost"] = BaseUrl, ["backgroundPrimaryHost"] = BaseUrl, ["failoverHosts"] = new List<object>() },
                    ["installOptions"] = new List<object>
                    {
                        new Dictionary<string, object>
                        {
                            ["identifier"] = new Dictionary<string, object> { ["value"] = Get(m, "file") },
                            ["displayName"] = Get(m, "displayName"),
                            ["isPreferred"] = true,
                            ["sizeInBytes"] = new FileInfo(file).Length,
                            ["files"] = new List<object> { new Dictionary<string, object> { ["fileName"] = Path.GetFileName(file), ["deliverableOptions"] = new List<object> { deliverable } } }
                        }
                    }
                };
            }).ToList();
            return new Dictionary<string, object> { ["maps"] = maps, ["bundledMaps"] = new List<object>() };
        }

        /// <summary>
        /// The Gemini map sections listed for the part number of the device description (GDXML) that the request
        /// sends, each a reinstall when the description lists its map image among its update files; downloaded from here.
        /// </summary>
        private object GeminiUpdates(string body)
        {
            var deviceXml = (string)Get((Json.Parse(body) as Dictionary<string, object>) ?? new Dictionary<string, object>(), "deviceXml") ?? string.Empty;
            // The model's part number comes first, then those of the update files.
            var partNumbers = System.Text.RegularExpressions.Regex.Matches(deviceXml, "<PartNumber>([^<]*)</PartNumber>").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value).ToList();
            var sections = Data("gemini.json").Where(s => string.Equals((string)Get(s, "devicePartNumber"), partNumbers.FirstOrDefault(), StringComparison.OrdinalIgnoreCase)).Select(s =>
            {
                var file = Path.Combine(_dataFolder, "files", (string)Get(s, "file"));
                var url = "files/" + Uri.EscapeDataString(Path.GetFileName(file));
                // The primary deliverable is relative to the download hosts; the same file is also given as a whole URL.
                var deliverables = new[] { (url, "Primary"), (BaseUrl + url, "Url") }.Select(d => new Dictionary<string, object>
                {
                    ["url"] = d.Item1, ["type"] = d.Item2, ["md5"] = Md5(file), ["sizeInBytes"] = new FileInfo(file).Length
                }).ToList();
                return new Dictionary<string, object>
                {
                    ["partNumber"] = Get(s, "mapImagePartNumber"),
                    ["identifier"] = new Dictionary<string, object> { ["mapImagePartNumber"] = Get(s, "mapImagePartNumber"), ["regionPartNumber"] = Get(s, "regionPartNumber") },
                    ["contentType"] = Get(s, "contentType"),
                    ["release"] = new Dictionary<string, object> { ["productGroupCode"] = Get(s, "productGroupCode"), ["productGroupName"] = Get(s, "productGroupName"), ["majorVersion"] = Get(s, "majorVersion"), ["minorVersion"] = Get(s, "minorVersion") },
                    ["isReinstall"] = partNumbers.Skip(1).Contains((string)Get(s, "mapImagePartNumber")),
                    ["deliverables"] = deliverables,
                    ["additionalContents"] = new List<object>(),
                    ["contentsToReplace"] = ((Get(s, "replaces") as List<object>) ?? new List<object>()).Select(p => new Dictionary<string, object> { ["partNumber"] = p }).ToList(),
                    ["eulaUrls"] = new List<object>()
                };
            }).ToList();
            return new Dictionary<string, object>
            {
                ["sections"] = sections,
                ["downloadHosts"] = new Dictionary<string, object> { ["foregroundPrimaryHost"] = BaseUrl, ["backgroundPrimaryHost"] = BaseUrl, ["failoverHosts"] = new List<object>() }
            };
        }

        /// <summary>
        /// A web install's map update endpoint: the first map that maps.json lists for the part number of the device
        /// description (GDXML) that the request sends, with its download details (its file, downloaded from here); an
        /// empty answer when none is listed.
        /// </summary>
        private object ExternalMapUpdate(string body)
        {
            var deviceXml = (string)Get((Json.Parse(body) as Dictionary<string, object>) ?? new Dictionary<string, object>(), "deviceXml") ?? string.Empty;
            var partNumber = System.Text.RegularExpressions.Regex.Match(deviceXml, "<PartNumber>([^<]*)</PartNumber>").Groups[1].Value;
            var map = Data("maps.json").FirstOrDefault(m => string.Equals((string)Get(m, "partNumber"), partNumber, StringComparison.OrdinalIgnoreCase));
            if (map == null)
            {
                return new Dictionary<string, object>();
            }

            var file = Path.Combine(_dataFolder, "files", (string)Get(map, "file"));
            var url = new Dictionary<string, object> { ["url"] = "files/" + Uri.EscapeDataString(Path.GetFileName(file)), ["type"] = "Delivery", ["isRelative"] = true, ["md5"] = Md5(file), ["size"] = new FileInfo(file).Length };
            return new Dictionary<string, object>
            {
                ["mapUpdateInfo"] = new Dictionary<string, object>
                {
                    ["partNumber"] = Get(map, "file"), ["displayName"] = Get(map, "displayName"), ["productGroup"] = Get(map, "mapType"),
                    ["majorVersion"] = Get(map, "majorVersion"), ["minorVersion"] = Get(map, "minorVersion"), ["updateType"] = "Onetime"
                },
                ["downloadDetails"] = new Dictionary<string, object>
                {
                    ["availableContents"] = new List<object>
                    {
                        new Dictionary<string, object> { ["partNumber"] = Get(map, "file"), ["displayName"] = Get(map, "displayName"), ["sizeInBytes"] = new FileInfo(file).Length, ["urls"] = new List<object> { url } }
                    },
                    ["downloadHosts"] = new Dictionary<string, object> { ["foregroundPrimaryHost"] = BaseUrl, ["backgroundPrimaryHost"] = BaseUrl, ["failoverHosts"] = new List<object>() },
                    ["filesToRemove"] = new List<object>()
                }
            };
        }

        /// <summary>
        /// The garage's content of one kind (garage.json), each item's file, image and previews served from here.
        /// </summary>
        private object GarageContent(string kind)
        {
            var garage = Json.ReadFile(Path.Combine(_dataFolder, "garage.json")) as Dictionary<string, object>;
            return ((garage != null ? Get(garage, kind) as List<object> : null) ?? new List<object>()).OfType<Dictionary<string, object>>().Select(item =>
            {
                var content = item.Where(p => p.Key != "file" && p.Key != "image" && p.Key != "previews").ToDictionary(p => p.Key, p => p.Value);
                content["imageUrl"] = BaseUrl + "files/" + Uri.EscapeDataString((string)Get(item, "image"));
                content["previewUrls"] = ((Get(item, "previews") as List<object>) ?? new List<object>()).Select(p => BaseUrl + "files/" + Uri.EscapeDataString((string)p)).ToList();
                if (Get(item, "file") is string name)
                {
                    var file = Path.Combine(_dataFolder, "files", name);
                    content["downloadUrl"] = BaseUrl + "files/" + Uri.EscapeDataString(name);
                    content["downloadMd5"] = Md5(file);
                    content["fileSize"] = new FileInfo(file).Length;
                }

                return content;
            }).ToList();
        }

        /// <summary>
        /// The map updates of a unit: the maps listed for its part number, each with its one content to download
        /// from here; none for a unit the data does not list.
        /// </summary>
        private object UnitMapUpdates(Dictionary<string, object> unit)
        {
            var updates = Data("maps.json").Where(m => unit != null && string.Equals((string)Get(m, "partNumber"), (string)Get(unit, "partNumber"), StringComparison.OrdinalIgnoreCase)).Select(m =>
            {
                var file = Path.Combine(_dataFolder, "files", (string)Get(m, "file"));
                var url = new Dictionary<string, object> { ["url"] = "files/" + Uri.EscapeDataString(Path.GetFileName(file)), ["type"] = "Delivery", ["isRelative"] = true, ["md5"] = Md5(file), ["size"] = new FileInfo(file).Length };
                return new Dictionary<string, object>
                {
                    ["mapUpdateInfo"] = new Dictionary<string, object>
                    {
                        ["partNumber"] = Get(m, "mapPartNumber"), ["displayName"] = Get(m, "displayName"), ["productGroup"] = Get(m, "displayName"),
                        ["majorVersion"] = Get(m, "majorVersion"), ["minorVersion"] = Get(m, "minorVersion")
                    },
                    ["downloadDetails"] = new Dictionary<string, object>
                    {
                        ["availableContents"] = new List<object>
                        {
                            new Dictionary<string, object>
                            {
                                ["partNumber"] = Get(m, "mapPartNumber"), ["displayName"] = Get(m, "displayName"), ["contentType"] = Get(m, "contentType"),
                                ["isRecommended"] = true, ["sizeInBytes"] = new FileInfo(file).Length, ["urls"] = new List<object> { url }
                            }
                        },
                        ["downloadHosts"] = new Dictionary<string, object> { ["foregroundPrimaryHost"] = BaseUrl, ["backgroundPrimaryHost"] = BaseUrl, ["failoverHosts"] = new List<object>() }
                    }
                };
            }).ToList();
            return new Dictionary<string, object> { ["updates"] = updates };
        }

        /// <summary>
        /// The unit's upload data types (uploads in units.json), each sent to this server's upload route with no sign-in
        /// or consent asked, and left on the device.
        /// </summary>
        private object UploadSettings(Dictionary<string, object> unit) => new Dictionary<string, object>
        {
            ["DataTypes"] = ((Get(unit, "uploads") as List<object>) ?? new List<object>()).Select(name => new Dictionary<string, object>
            {
                ["DataTypeName"] = name,
                ["UploadLocations"] = new List<object> { new Dictionary<string, object> { ["Url"] = BaseUrl + "sync/upload-service/upload", ["RequiresAuthentication"] = false } },
                ["ExpectedSources"] = new List<object>(),
                ["ShouldDelete"] = false
            }).ToList()
        };

        /// <summary>
        /// Takes the file of a multipart upload; a file whose content came before is imported no
        /// more and reported as a duplicate (202).
        /// </summary>
        private (int, object) Upload(string body)
        {
            var boundary = body.Substring(0, Math.Max(0, body.IndexOf("\r\n", StringComparison.Ordinal)));
            var part = body.Split(new[] { boundary }, StringSplitOptions.None).Skip(1).FirstOrDefault() ?? string.Empty;
            string hash;
            using (var md5 = MD5.Create())
            {
                hash = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(part.Substring(part.IndexOf("\r\n\r\n", StringComparison.Ordinal) + 4))));
            }

            bool isNew;
            lock (_uploads) isNew = _uploads.Add(hash);
            var failures = isNew ? new List<object>() : new List<object>
            {
                new Dictionary<string, object> { ["messages"] = new List<object> { new Dictionary<string, object> { ["content"] = "Duplicate Activity.", ["code"] = 202 } } }
            };
            return (isNew ? 201 : 202, new Dictionary<string, object> { ["detailedImportResult"] = new Dictionary<string, object> { ["failures"] = failures } });
        }

        /// <summary>
        /// An error report (a zip) with no product key is an error event and always taken (201); one with a product key
        /// is a log collection, taken only for a reference code that error-report-codes.json lists (404 otherwise).
        /// </summary>
        private (int, object) ErrorReport(string body)
        {
            var request = (Json.Parse(body) as Dictionary<string, object>) ?? new Dictionary<string, object>();
            var productKey = (string)Get(request, "productKey");
            var size = Convert.FromBase64String((string)Get(request, "report") ?? string.Empty).Length;
            if (string.IsNullOrEmpty(productKey))
            {
                return (201, new Dictionary<string, object> { ["size"] = size });
            }

            var codes = (Json.ReadFile(Path.Combine(_dataFolder, "error-report-codes.json")) as List<object>) ?? new List<object>();
            return codes.OfType<string>().Contains(productKey, StringComparer.OrdinalIgnoreCase)
                ? (200, new Dictionary<string, object> { ["productKey"] = productKey, ["size"] = size })
                : NotFound($"reference code {productKey}");
        }

        private IEnumerable<Dictionary<string, object>> Data(string file) =>
            ((Json.ReadFile(Path.Combine(_dataFolder, file)) as List<object>) ?? new List<object>()).OfType<Dictionary<string, object>>();

        private Dictionary<string, object> Unit(string unitId) =>
            Data("units.json").FirstOrDefault(u => Convert.ToString(Get(u, "unitId"), System.Globalization.CultureInfo.InvariantCulture) == unitId);

        private IEnumerable<Dictionary<string, object>> Software() => Data("software.json");

        private static object Get(Dictionary<string, object> values, string key) => values.TryGetValue(key, out var value) ? value : null;


        private static Version ParseVersion(string text) => Version.TryParse(text, out var version) ? version : new Version(0, 0);

        private static string Md5(string file)
        {
            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(file))
            {
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty).ToLowerInvariant();
            }
        }

        private static (int, object) NotFound(string what) => (404, new Dictionary<string, object> { ["error"] = what + " not found" });

        /// <summary>
        /// Sends a data file whole, or from the offset a Range header asks for (206).
        /// </summary>
        private static void SendFile(HttpListenerContext context, string file)
        {
            var response = context.Response;
            if (!File.Exists(file))
            {
                Send(response, 404, Json.Write(new Dictionary<string, object> { ["error"] = Path.GetFileName(file) + " not found" }));
                return;
            }

            var bytes = File.ReadAllBytes(file);
            var offset = 0;
            var range = context.Request.Headers["Range"];
            if (range != null && range.StartsWith("bytes=") && int.TryParse(range.Substring(6).TrimEnd('-'), out offset) && offset < bytes.Length)
            {
                response.StatusCode = 206;
                response.AddHeader("Content-Range", $"bytes {offset}-{bytes.Length - 1}/{bytes.Length}");
            }
            else
            {
                offset = 0;
            }

            response.ContentType = "application/octet-stream";
            response.ContentLength64 = bytes.Length - offset;
            response.OutputStream.Write(bytes, offset, bytes.Length - offset);
            response.Close();
        }

        private static void Send(HttpListenerResponse response, int status, string json)
        {
            var bytes = Encoding.UTF8.GetBytes(json);
            response.StatusCode = status;
            response.ContentType = "application/json";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
