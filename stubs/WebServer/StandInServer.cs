// Stand-in for the maker's web servers (OMT, Connect, IT services, SSO, geolocation, GCS, downloads):
// listens on 127.0.0.1 and computes each answer from the data folder it is given. Sign-in is a stand-in:
// the sign-in page is not rebuilt, and the ticket exchange answers the tokens of the account in
// accounts.json for that account's ticket only (401 for any other); that account's bearer token opens
// the Connect, IT and customer routes (401 without it). Shop orders stay unpaid, nothing unlocks for
// them, and a path it does not know answers 404.
//
// Data folder: units.json (the units it knows: unitId, partNumber, softwareVersion, deviceModel,
// serialNumber, segmentType, supportPage, manuals with urls relative to the server, uploads: the FIT data type names its sync uploads,
// dlc: the part numbers of the content that came with the unit), software.json (the software it offers: partNumber, version,
// productName, dataType (the device XML's data type that says where it goes), locale (a language's software: its language pack), isPrimaryFirmware, severity, releaseNotes, file (a primary
// firmware file is wrapped as the software update strips it), marine), maps.json (the maps it
// offers: partNumber (of the device), mapPartNumber, contentType (the device's data type for it), displayName, mapType,
// majorVersion, minorVersion, file), charts.json (the
// marine charts it knows, each on its card: gma, identifier (the sellable chart region), name, groupCode, majorVersion, minorVersion,
// downloadPartNumber, shortDescription, update (a newer release: majorVersion, minorVersion, downloadPartNumber, isFree), images
// (partNumber, file, preview)), apps.json (the Connect IQ store apps per unitId, each with its file and icon), messages.json (the
// Connect queue per unitId: messageId, messageType, deviceXmlDataType, name, file; given only with the account's token),
// accounts.json (the stand-in account: email, password, ticket, userId, customerId, username, countryCode, accessToken,
// refreshToken, wifiOAuth, consents (state by consent type), charts (the sellable chart regions it
// holds), subscriptions (scrId, name, expires)), backups.json (the Connect backups: deviceBackupId, partNumber, date, files
// (dataType, name, file)), dlc.json (downloadable content: partNumber, name, description, productType, isTrial, devices (the device
// part numbers it suits), regions (contentPartNumber, regionId, file), dataTypes (the device data types its files go to)), prices.json (the shop's price list: partNumber, listPrice,
// salePrice), countries.json (the countries the shop sells in: name, locale), notifications.json (this program's notifications: type, level, title, message, linkText, linkUrl, unitId),
// app-config.json (the feature rules: name, value), applications.json (this program's own releases: applicationName, version,
// isRequiredUpdate, canInstallSilently, file),
// error-report-codes.json (the reference codes support gave out for a log collection), consents.json
// (the consent texts by consent type), gemini.json (the Gemini map sections offered per device part number:
// mapImagePartNumber, regionPartNumber, contentType, productGroupCode/Name, majorVersion, minorVersion, file, replaces),
// garage.json (the garage's collections, vehicles and voices by kind: id, displayName, description, file, image,
// previews, collectionItemIds), files/ (the files it serves under /files/; ephemeris-sony.bin and ephemeris-mtk.bin are the
// ephemeris of each GPS chip). What the account does while it runs is kept in memory: consents granted or revoked, units
// registered and named, files queued (a backup's restore, a Connect IQ install) and acknowledged, backups deleted. Uploads are kept by
// content while it runs, so a file sent twice is reported a duplicate; map and Gemini section activations unlock nothing (nothing
// is paid), and the stand-in issues no unlock codes. A web install's add-on endpoint is web-install/dlc.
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
        private static readonly HashSet<string> IdCollections = new HashSet<string> { "units", "gmas", "orders", "devices", "charts", "cards", "products", "users", "consents", "applications", "messages", "message", "backups", "files", "name" };

        // What the account does while the server runs (guarded by _state): consent states by "email/type", units registered as
        // "email/unitId", password challenge tokens not yet used, files queued (each with its unitId), messages acknowledged,
        // backups deleted, units' names in Connect by "email/unitId".
        private readonly object _state = new object();
        private readonly Dictionary<string, string> _consents = new Dictionary<string, string>();
        private readonly HashSet<string> _registered = new HashSet<string>();
        private readonly HashSet<string> _challengeTokens = new HashSet<string>();
        private readonly List<Dictionary<string, object>> _queued = new List<Dictionary<string, object>>();
        private readonly HashSet<string> _acknowledged = new HashSet<string>();
        private readonly HashSet<string> _deletedBackups = new HashSet<string>();
        private readonly Dictionary<string, string> _names = new Dictionary<string, string>();
        private int _lastMessageId = 5000;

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

                var (status, body) = Route(context.Request.HttpMethod, path, context.Request.QueryString, requestBody, SignedInAccount(context.Request.Headers["Authorization"]));
                if (body is FileInfo file)
                {
                    SendFile(context, file.FullName);
                    return;
                }

                // A string answer is plain text (the unit's name in Connect); any other is JSON.
                Send(response, status, body is string text ? text : Json.Write(body), body is string ? "text/plain" : "application/json");
            }
            catch (Exception ex)
            {
                Send(response, 500, Json.Write(new Dictionary<string, object> { ["error"] = ex.Message }));
            }
        }

        private (int Status, object Body) Route(string method, string[] path, System.Collections.Specialized.NameValueCollection query, string body, Dictionary<string, object> account)
        {
            // The segment after a collection's name is an id: units/3987654321, gmas/ABC, orders/12.
            var isId = path.Select((segment, i) => i > 1 && IdCollections.Contains(path[i - 1])).ToArray();
            var route = string.Join("/", path.Skip(1).Select((segment, i) => isId[i + 1] ? "{id}" : segment));
            var ids = path.Where((segment, i) => isId[i]).ToArray();
            var id = ids.FirstOrDefault();
            var signedIn = account != null;
            switch (path[0] + "/" + route)
            {
                case "omt/device-software/units/{id}/updates":
                    return (200, SoftwareUpdates(id, query["partNumber"], query["softwareVersion"]));
                case "omt/device-software/marine":
                    return (200, new Dictionary<string, object> { ["updates"] = Software().Where(s => Get(s, "marine") is true).Select(SoftwareUpdate).ToList() });
                case "omt/unit-service/units/{id}/display-info":
                    return Unit(id) == null ? NotFound($"unit {id}") : (200, DisplayInfo(Unit(id)));
                case "omt/unit-service/units/{id}/manuals":
                    return Unit(id) == null ? NotFound($"unit {id}") : (200, ((Get(Unit(id), "manuals") as List<object>) ?? new List<object>())
                        .OfType<Dictionary<string, object>>().Select(m => new Dictionary<string, object> { ["name"] = Get(m, "name"), ["url"] = BaseUrl + Get(m, "url") }).ToList());
                case "it/connect-iq/units/{id}/apps":
                    return (200, UnitApps(id));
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
                case "omt/shop-service/prices":
                    return Price(body);
                case "omt/shop-service/countries":
                    return (200, Data("countries.json").ToList());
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
                case "web-install/dlc":
                    return (200, ExternalDlcUpdates(body));
                case "omt/gemini-service/units/{id}/updates":
                    return (200, GeminiUpdates(body));
                case "omt/gemini-service/units/{id}/activations":
                    // Gemini map sections: likewise unpaid, no contents unlocked.
                    return (200, new Dictionary<string, object> { ["contentsUnlocks"] = new List<object>() });
                case "omt/dlc-service/units/{id}/compatible-products":
                case "omt/dlc-service/units/{id}/products":
                case "omt/dlc-service/units/{id}/safety-cameras":
                case "omt/dlc-service/units/{id}/download-details":
                    return Unit(id) == null ? NotFound($"unit {id}") : (200, Dlc(Unit(id), path[4], (query["partNumbers"] ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)));
                case "omt/upload-config-service/units/{id}/settings":
                    return Unit(id) == null ? NotFound($"unit {id}") : (200, UploadSettings(Unit(id)));
                case "sync/upload-service/upload":
                    return Upload(body);
                case "omt/application-service/error-reports":
                    return ErrorReport(body);
                case "omt/application-service/notifications":
                    var unitIds = (query["unitIds"] ?? string.Empty).Split(',');
                    return (200, Data("notifications.json").Where(n => Get(n, "unitId") == null || unitIds.Contains(Text(Get(n, "unitId")))).ToList());
                case "connect/consent-service/consents/{id}/content":
                    // The texts of a consent are no one's account data: served from consents.json by type.
                    var consents = Json.ReadFile(Path.Combine(_dataFolder, "consents.json")) as Dictionary<string, object>;
                    return consents != null && consents.TryGetValue(id, out var content) ? (200, content) : NotFound($"consent {id}");
                case "omt/application-service/applications/{id}/updates":
                    return (200, ApplicationUpdate(id, query["version"]));
                case "omt/app-config":
                    return (200, Json.ReadFile(Path.Combine(_dataFolder, "app-config.json")) ?? new List<object>());
                case "gcs/ephemeris/sony":
                case "gcs/ephemeris/mtk":
                    // Each GPS chip's ephemeris file.
                    var ephemeris = new FileInfo(Path.Combine(_dataFolder, "files", $"ephemeris-{path[2]}.bin"));
                    return ephemeris.Exists ? (200, (object)ephemeris) : NotFound(ephemeris.Name);
                case "sso/oauth/connect-token":
                case "sso/oauth/it-token":
                case "sso/oauth/di-token":
                    return TicketExchange(path[2], body);
            }

            if (signedIn)
            {
                var answer = AccountRoute(method, path[0] + "/" + route, ids, body, account);
                if (answer.Status != 0)
                {
                    return answer;
                }
            }

            // Account, customer and purchase calls without the stand-in account's token, and a ticket that is not its ticket.
            if (path[0] == "sso" || route.Contains("customer") || route.StartsWith("marine-") || path[0] == "connect" || path[0] == "it" || path[0] == "sync")
            {
                return (401, new Dictionary<string, object> { ["error"] = "no account is signed in" });
            }

            return NotFound(method + " /" + string.Join("/", path));
        }

        /// <summary>
        /// The routes that the stand-in account's token opens; status 0 for a path that is none of them.
        /// </summary>
        private (int Status, object Body) AccountRoute(string method, string route, string[] ids, string body, Dictionary<string, object> account)
        {
            var id = ids.FirstOrDefault();
            var request = string.IsNullOrWhiteSpace(body) ? new Dictionary<string, object>() : Json.Parse(body);
            var email = (string)Get(account, "email");
            if (route.StartsWith("connect/device-service/deviceregistration/device/") && Unit(ids.LastOrDefault() ?? route.Split('/').Last()) is Dictionary<string, object> named)
            {
                return UnitName(account, named, method == "PUT" ? (string)Get((Dictionary<string, object>)request, "displayName") : null);
            }

            switch (method + " " + route)
            {
                case "GET connect/userprofile-service/account":
                    return (200, new Dictionary<string, object> { ["userId"] = Get(account, "userId"), ["dorlerenGuid"] = Get(account, "customerId"), ["username"] = Get(account, "username"), ["email"] = email });
                case "GET connect/userprofile-service/userprofile/location":
                    return (200, new Dictionary<string, object> { ["countryCode"] = Get(account, "countryCode") });
                case "GET connect/userprofile-service/userprofile/user-settings":
                    return (200, new Dictionary<string, object> { ["userSettings"] = new Dictionary<string, object>() });
                case "PUT connect/userprofile-service/userprofile/timezone":
                    return (200, new Dictionary<string, object>());
                case "POST sso/sso/autologin":
                case "POST sso/sso/autologin/connect":
                    // The web pages are not rebuilt and hold no session to sign in to: a page opens at its own address.
                    return (200, new Dictionary<string, object> { ["url"] = Get((Dictionary<string, object>)request, "url") });
                case "GET it/customer-service/customer":
                    return (200, new Dictionary<string, object> { ["userName"] = Get(account, "username"), ["primaryEmailAddress"] = new Dictionary<string, object> { ["emailAddress"] = email } });
                case "POST it/account-process-service/password-check":
                    // A right password gets a token that a consent change asking for it may carry once.
                    string token = null;
                    if ((string)Get((Dictionary<string, object>)request, "password") == (string)Get(account, "password"))
                    {
                        token = Guid.NewGuid().ToString("N");
                        lock (_state) _challengeTokens.Add(token);
                    }

                    return (200, new Dictionary<string, object> { ["token"] = token });
                case "GET connect/consent-service/consents/{id}":
                    return ConsentTypes().Contains(id) ? (200, new Dictionary<string, object> { ["state"] = ConsentState(account, id) }) : NotFound($"consent {id}");
                case "PUT connect/consent-service/consents/{id}":
                    return SetConsent(email, id, (Dictionary<string, object>)request);
                case "POST connect/device-service/devices/{id}/registration":
                    return Register(account, Unit(id));
                case "GET connect/device-service/users/{id}/primary-training-device":
                    return Text(Get(account, "userId")) != id ? NotFound($"user {id}") : (200, new Dictionary<string, object>
                    {
                        ["primaryTrainingDevice"] = new Dictionary<string, object> { ["deviceId"] = null },
                        ["primaryTrainingDevices"] = new Dictionary<string, object> { ["deviceWeights"] = new List<object>() },
                        ["wearableDevices"] = new Dictionary<string, object> { ["deviceWeights"] = new List<object>() },
                        ["registeredDevices"] = AccountUnits(account).Select(u => new Dictionary<string, object> { ["unitId"] = Get(u, "unitId"), ["productDisplayName"] = Get(u, "deviceModel"), ["primaryActivityTrackerIndicator"] = false }).ToList()
                    });
                case "GET connect/device-service/devices/{id}/messages":
                    // The Connect queue of the unit: its files in messages.json and those queued while running, less those acknowledged.
                    return (200, new Dictionary<string, object> { ["serviceHost"] = BaseUrl, ["messages"] = Queue(id).Select(m => DeviceMessage(id, m)).ToList() });
                case "DELETE connect/device-service/devices/{id}/messages/{id}":
                case "DELETE connect/device-service/devicemessage/message/{id}":
                    var messageId = ids.Last();
                    lock (_state)
                    {
                        _acknowledged.Add(messageId);
                    }

                    return (200, new Dictionary<string, object>());
                case "GET sync/download-service/files/{id}":
                    // A queued file, until it is acknowledged.
                    var message = Queue(null).FirstOrDefault(m => Text(Get(m, "messageId")) == id);
                    return message == null ? NotFound($"message {id}") : (200, new FileInfo(Path.Combine(_dataFolder, "files", (string)Get(message, "file"))));
                case "GET connect/device-backup-service/devices/{id}/summary":
                    return (200, Backups(Unit(id)).Any());
                case "GET connect/device-backup-service/devices/{id}/backups":
                    return (200, Backups(Unit(id)).Select(b => new Dictionary<string, object> { ["deviceBackupId"] = Get(b, "deviceBackupId"), ["date"] = Get(b, "date") }).ToList());
                case "POST connect/device-backup-service/devices/{id}/restores":
                    return Restore(id, (string)Get((Dictionary<string, object>)request, "deviceBackupId"));
                case "DELETE connect/device-backup-service/devices/{id}/backups/{id}":
                    if (!Backups(Unit(id)).Any(b => (string)Get(b, "deviceBackupId") == ids[1]))
                    {
                        return NotFound($"backup {ids[1]}");
                    }

                    lock (_state) _deletedBackups.Add(ids[1]);
                    return (200, new Dictionary<string, object>());
                case "POST it/connect-iq/units/{id}/installs":
                    return (200, ((List<object>)request).OfType<Dictionary<string, object>>().Select(app => InstallApp(id, (string)Get(app, "appId"))).ToList());
                case "POST it/connect-iq/app-images":
                    var apps = ((Json.ReadFile(Path.Combine(_dataFolder, "apps.json")) as Dictionary<string, object>) ?? new Dictionary<string, object>()).Values.OfType<List<object>>().SelectMany(l => l).OfType<Dictionary<string, object>>().ToList();
                    return (200, ((List<object>)request).OfType<string>().Select(appId => apps.FirstOrDefault(a => string.Equals((string)Get(a, "appId"), appId, StringComparison.OrdinalIgnoreCase)))
                        .Where(a => a != null && Get(a, "icon") != null).Select(a => new Dictionary<string, object> { ["appId"] = Get(a, "appId"), ["iconUrl"] = FileUrl((string)Get(a, "icon")) }).ToList());
                case "GET omt/marine-chart-service/customer/charts":
                    return (200, CustomerCharts(account));
                case "GET omt/marine-subscription-service/customer/subscriptions":
                    var marineDevice = MarineUnits(account).Any();
                    return (200, new Dictionary<string, object>
                    {
                        ["charts"] = ((Get(account, "subscriptions") as List<object>) ?? new List<object>()).OfType<Dictionary<string, object>>().Select(s => new Dictionary<string, object>
                        {
                            ["scrId"] = Get(s, "scrId"), ["name"] = Get(s, "name"), ["eulas"] = new List<object>(), ["compatibleDeviceRegistered"] = marineDevice, ["subscriptionExpirationDate"] = Get(s, "expires")
                        }).ToList()
                    });
                case "GET omt/marine-account-service/customer/devices":
                    // The account's marine units, by market segment.
                    return (200, MarineUnits(account).GroupBy(u => (string)Get(u, "segmentType")).Select(g => new Dictionary<string, object>
                    {
                        ["name"] = g.Key, ["devices"] = g.Select(u => new Dictionary<string, object> { ["unitId"] = Get(u, "unitId"), ["deviceModel"] = Get(u, "deviceModel") }).ToList()
                    }).ToList());
                case "POST omt/marine-account-service/customer/devices":
                    return (200, ((List<object>)request).Select(Text).Select(unit =>
                    {
                        var known = Unit(unit) != null;
                        if (known)
                        {
                            lock (_state) _registered.Add(email + "/" + unit);
                        }

                        return new Dictionary<string, object> { ["unitId"] = unit, ["statusCode"] = known ? "Registered" : "NotFound" };
                    }).ToList());
                case "GET omt/marine-chart-service/charts/{id}/unlocks":
                case "GET omt/marine-chart-service/charts/{id}/manifest":
                    return ChartContent(account, id, route.EndsWith("manifest"));
            }

            return (0, null);
        }

        /// <summary>
        /// The account (accounts.json) whose token the request carries as its bearer token; null for none.
        /// </summary>
        private Dictionary<string, object> SignedInAccount(string authorization) =>
            authorization == null ? null : Data("accounts.json").FirstOrDefault(a => authorization == "Bearer " + Get(a, "accessToken"));

        private static Dictionary<string, object> Request(string body) =>
            (string.IsNullOrWhiteSpace(body) ? null : Json.Parse(body) as Dictionary<string, object>) ?? new Dictionary<string, object>();

        /// <summary>
        /// The ticket exchange: for the ticket that the account's sign-in page hands back (accounts.json), the account's tokens
        /// of the kind asked (a Connect or device-identity sign-in, or the IT one with the account's customer id), good for an
        /// hour; 401 for any other ticket.
        /// </summary>
        private (int, object) TicketExchange(string kind, string body)
        {
            var ticket = (string)Get(Request(body), "ticket");
            var account = Data("accounts.json").FirstOrDefault(a => ticket != null && (string)Get(a, "ticket") == ticket);
            if (account == null)
            {
                return (401, new Dictionary<string, object> { ["error"] = "ticket not accepted" });
            }

            var auth = new Dictionary<string, object> { ["accessToken"] = Get(account, "accessToken"), ["expiresAt"] = DateTime.UtcNow.AddHours(1).ToString("o") };
            auth[kind == "it-token" ? "customerId" : "refreshToken"] = Get(account, kind == "it-token" ? "customerId" : "refreshToken");
            return (200, auth);
        }

        /// <summary>
        /// What the unit service shows of a unit: its model, serial number and Connect support, and its market segment and
        /// support page (relative to the server) where units.json gives them.
        /// </summary>
        private object DisplayInfo(Dictionary<string, object> unit)
        {
            var info = new Dictionary<string, object>
            {
                ["unitId"] = Get(unit, "unitId"), ["deviceModel"] = Get(unit, "deviceModel"), ["serialNumber"] = Get(unit, "serialNumber"), ["connectSupport"] = Get(unit, "connectSupport") ?? "None"
            };
            if (Get(unit, "segmentType") != null)
            {
                info["segmentType"] = Get(unit, "segmentType");
            }

            if (Get(unit, "supportPage") != null)
            {
                info["supportPageUrl"] = BaseUrl + Get(unit, "supportPage");
            }

            return info;
        }

        private List<object> UnitApps(string unitId) =>
            (Json.ReadFile(Path.Combine(_dataFolder, "apps.json")) as Dictionary<string, object>)?.Where(p => p.Key == unitId).Select(p => p.Value).FirstOrDefault() as List<object> ?? new List<object>();

        /// <summary>
        /// The price list's prices of the product (prices.json) times the quantity, formatted for the request's locale; 404 for a
        /// product the list lacks. A price is all it gives: an order made for it stays unpaid.
        /// </summary>
        private (int, object) Price(string body)
        {
            var request = Request(body);
            var product = Get(request, "product") as Dictionary<string, object> ?? new Dictionary<string, object>();
            var partNumber = (string)Get(product, "partNumber");
            var entry = Data("prices.json").FirstOrDefault(p => (string)Get(p, "partNumber") == partNumber);
            if (entry == null)
            {
                return NotFound($"price of {partNumber}");
            }

            var quantity = Convert.ToDouble(Get(product, "quantity") ?? 1.0);
            var culture = System.Globalization.CultureInfo.CreateSpecificCulture(((string)Get(request, "locale") ?? "en-US").Replace('_', '-'));
            Dictionary<string, object> Amount(object price) => price == null ? null : new Dictionary<string, object>
            {
                ["price"] = (double)price * quantity, ["formattedPrice"] = ((double)price * quantity).ToString("C", culture)
            };
            return (200, new Dictionary<string, object> { ["productPartNumber"] = partNumber, ["listPrice"] = Amount(Get(entry, "listPrice")), ["salePrice"] = Amount(Get(entry, "salePrice")) });
        }

        /// <summary>
        /// The unit's downloadable content (dlc.json): the products that suit its part number (compatible-products; those asked
        /// for when part numbers are given) and, of those, the ones that came with the unit (units.json's dlc; nothing bought here
        /// is paid): as its active subscriptions and contents (products), as its safety camera updates (safety-cameras), and with
        /// their downloads from here (download-details, those asked for).
        /// </summary>
        private object Dlc(Dictionary<string, object> unit, string kind, string[] partNumbers)
        {
            var suitable = Data("dlc.json").Where(p => ((Get(p, "devices") as List<object>) ?? new List<object>()).Contains(Get(unit, "partNumber"))).ToList();
            var owned = suitable.Where(p => ((Get(unit, "dlc") as List<object>) ?? new List<object>()).Contains(Get(p, "partNumber"))).ToList();
            bool IsSafetyCameras(Dictionary<string, object> product) => (string)Get(product, "productType") == "Safetycam";
            bool IsTraffic(Dictionary<string, object> product) => ((string)Get(product, "productType"))?.EndsWith("TrafficSubscription") == true;
            Dictionary<string, object> Details(Dictionary<string, object> product) => new Dictionary<string, object>
            {
                ["partNumber"] = Get(product, "partNumber"), ["name"] = Get(product, "name"), ["description"] = Get(product, "description"),
                ["productType"] = Get(product, "productType"), ["isTrial"] = Get(product, "isTrial") ?? false
            };
            switch (kind)
            {
                case "compatible-products":
                    return suitable.Where(p => partNumbers.Length == 0 || partNumbers.Contains((string)Get(p, "partNumber"))).Select(Details).ToList();
                case "products":
                    return new Dictionary<string, object>
                    {
                        ["downloadableContents"] = owned.Where(p => !IsSafetyCameras(p) && !IsTraffic(p)).Select(Details).ToList(),
                        ["safetyCamerasSubscriptions"] = owned.Where(IsSafetyCameras).Select(p => new Dictionary<string, object> { ["productDetails"] = Details(p), ["status"] = "Active" }).ToList(),
                        ["trafficSubscriptions"] = owned.Where(IsTraffic).Select(Details).ToList()
                    };
                case "safety-cameras":
                    return owned.Where(IsSafetyCameras).Select(SafetyCameraUpdate).ToList();
                default:
                    var asked = owned.Where(p => partNumbers.Contains((string)Get(p, "partNumber"))).ToList();
                    return new Dictionary<string, object>
                    {
                        ["safetyCameraUpdateDetails"] = asked.Where(IsSafetyCameras).Select(SafetyCameraUpdate).ToList(),
                        ["downloadableContents"] = asked.Where(p => !IsSafetyCameras(p)).Select(p => new Dictionary<string, object>
                        {
                            ["partNumber"] = Get(p, "partNumber"), ["eulaUrls"] = new List<object>(),
                            ["dlcDownloads"] = Regions(p).Select(r => new Dictionary<string, object>
                            {
                                ["partNumber"] = Get(r, "contentPartNumber"), ["downloadUrl"] = FileUrl((string)Get(r, "file")), ["sizeInBytes"] = DataFile(r).Length,
                                ["md5"] = Md5(DataFile(r).FullName), ["contentTypes"] = new List<object>(), ["destinationFileName"] = Get(r, "file")
                            }).ToList()
                        }).ToList()
                    };
            }
        }

        private static IEnumerable<Dictionary<string, object>> Regions(Dictionary<string, object> product) => ((Get(product, "regions") as List<object>) ?? new List<object>()).OfType<Dictionary<string, object>>();

        /// <summary>The address at which this server serves a file of its files folder.</summary>
        private string FileUrl(string name) => BaseUrl + "files/" + Uri.EscapeDataString(name);

        private FileInfo DataFile(Dictionary<string, object> entry) => new FileInfo(Path.Combine(_dataFolder, "files", (string)Get(entry, "file")));

        private object SafetyCameraUpdate(Dictionary<string, object> product) => new Dictionary<string, object>
        {
            ["partNumber"] = Get(product, "partNumber"), ["name"] = Get(product, "name"),
            ["regionsUpdateDetails"] = Regions(product).Select(r => new Dictionary<string, object>
            {
                ["contentPartNumber"] = Get(r, "contentPartNumber"), ["regionId"] = Get(r, "regionId"), ["deviceNodes"] = new List<object>(), ["isReinstall"] = false,
                ["tokenizedDownloadUrl"] = FileUrl((string)Get(r, "file")), ["sizeInBytes"] = DataFile(r).Length
            }).ToList()
        };

        private IEnumerable<string> ConsentTypes() => ((Json.ReadFile(Path.Combine(_dataFolder, "consents.json")) as Dictionary<string, object>) ?? new Dictionary<string, object>()).Keys;

        /// <summary>
        /// The state of a consent of the account: as last granted or revoked while running, else as accounts.json gives it, else UNKNOWN.
        /// </summary>
        private string ConsentState(Dictionary<string, object> account, string type)
        {
            lock (_state)
            {
                return _consents.TryGetValue(Get(account, "email") + "/" + type, out var state) ? state
                    : (string)Get((Get(account, "consents") as Dictionary<string, object>) ?? new Dictionary<string, object>(), type) ?? "UNKNOWN";
            }
        }

        /// <summary>
        /// Records a consent granted or revoked, so a later read shows it. A change carrying a password challenge token needs one
        /// that the password check gave and that is not used yet (406 otherwise).
        /// </summary>
        private (int, object) SetConsent(string email, string type, Dictionary<string, object> request)
        {
            if (!ConsentTypes().Contains(type))
            {
                return NotFound($"consent {type}");
            }

            var token = (string)Get(request, "passwordChallengeToken");
            var state = Get(request, "consented") is true ? "GRANTED" : "REVOKED";
            lock (_state)
            {
                if (!string.IsNullOrEmpty(token) && !_challengeTokens.Remove(token))
                {
                    return (406, new Dictionary<string, object> { ["error"] = "password challenge not accepted" });
                }

                _consents[email + "/" + type] = state;
            }

            return (200, new Dictionary<string, object> { ["consentType"] = type, ["state"] = state });
        }

        /// <summary>
        /// Registers a unit that units.json lists with the account, which lists it from then on; the answer names the unit by its
        /// model and carries the account's Wi-Fi OAuth credentials.
        /// </summary>
        private (int, object) Register(Dictionary<string, object> account, Dictionary<string, object> unit)
        {
            if (unit == null)
            {
                return NotFound("unit");
            }

            lock (_state) _registered.Add(Get(account, "email") + "/" + Text(Get(unit, "unitId")));
            var wifi = Get(account, "wifiOAuth") as Dictionary<string, object> ?? new Dictionary<string, object>();
            return (200, new Dictionary<string, object>
            {
                ["consumer"] = Get(wifi, "consumer"), ["secret"] = Get(wifi, "secret"), ["oAuthToken"] = Get(wifi, "oauthToken"), ["oAuthTokenSecret"] = Get(wifi, "oauthTokenSecret"),
                ["deviceStatus"] = "active", ["displayName"] = Get(unit, "deviceModel"), ["shortName"] = Get(unit, "deviceModel"), ["isHybrid"] = false
            });
        }

        /// <summary>
        /// The unit's name in Connect, as plain text: its model until one is set; setting a name that another of the account's
        /// units has answers 409.
        /// </summary>
        private (int, object) UnitName(Dictionary<string, object> account, Dictionary<string, object> unit, string name)
        {
            var key = Get(account, "email") + "/" + Text(Get(unit, "unitId"));
            lock (_state)
            {
                if (name == null)
                {
                    return (200, _names.TryGetValue(key, out var set) ? set : (string)Get(unit, "deviceModel"));
                }

                if (_names.Any(n => n.Key != key && n.Key.StartsWith(Get(account, "email") + "/") && n.Value == name))
                {
                    return (409, new Dictionary<string, object> { ["error"] = $"another unit is named {name}" });
                }

                _names[key] = name;
                return (200, new Dictionary<string, object> { ["displayName"] = name });
            }
        }

        /// <summary>The units (units.json) registered to the account while the server runs.</summary>
        private List<Dictionary<string, object>> AccountUnits(Dictionary<string, object> account)
        {
            lock (_state)
            {
                return Data("units.json").Where(u => _registered.Contains(Get(account, "email") + "/" + Text(Get(u, "unitId")))).ToList();
            }
        }

        /// <summary>
        /// The files queued for a unit (for every unit when null): those messages.json lists and those queued while running,
        /// each with its unitId, less those acknowledged.
        /// </summary>
        private List<Dictionary<string, object>> Queue(string unitId)
        {
            var listed = ((Json.ReadFile(Path.Combine(_dataFolder, "messages.json")) as Dictionary<string, object>) ?? new Dictionary<string, object>())
                .SelectMany(p => ((p.Value as List<object>) ?? new List<object>()).OfType<Dictionary<string, object>>().Select(m => new Dictionary<string, object>(m, StringComparer.OrdinalIgnoreCase) { ["unitId"] = p.Key }));
            lock (_state)
            {
                return listed.Concat(_queued).Where(m => (unitId == null || Text(Get(m, "unitId")) == unitId) && !_acknowledged.Contains(Text(Get(m, "messageId")))).ToList();
            }
        }

        private void Enqueue(string unitId, string messageType, string dataType, object name, object file, Dictionary<string, object> app = null)
        {
            lock (_state)
            {
                _queued.Add(new Dictionary<string, object> { ["messageId"] = ++_lastMessageId, ["unitId"] = unitId, ["messageType"] = messageType, ["deviceXmlDataType"] = dataType, ["name"] = name, ["file"] = file, ["app"] = app });
            }
        }

        /// <summary>
        /// A queued file as the Connect queue lists it, to be downloaded from this server's sync route by its message id.
        /// </summary>
        private object DeviceMessage(string unitId, Dictionary<string, object> message)
        {
            var unit = Unit(unitId) ?? new Dictionary<string, object>();
            var file = DataFile(message);
            var metaData = new Dictionary<string, object>
            {
                ["fileType"] = file.Extension.TrimStart('.').ToUpperInvariant(), ["messageUrl"] = "download-service/files/" + Text(Get(message, "messageId")), ["absolute"] = false,
                ["messageName"] = Get(message, "name"), ["priority"] = 1, ["metaDataId"] = Get(message, "messageId")
            };
            if (Get(message, "app") is Dictionary<string, object> app)
            {
                metaData["appDetails"] = new Dictionary<string, object> { ["id"] = Get(app, "appId"), ["type"] = Get(app, "type"), ["developerName"] = Get(app, "developerName"), ["appSize"] = file.Length };
            }

            return new Dictionary<string, object>
            {
                ["messageId"] = Get(message, "messageId"), ["messageType"] = Get(message, "messageType"), ["messageStatus"] = "new", ["deviceId"] = unitId, ["deviceName"] = Get(unit, "deviceModel"),
                ["firmwareVersion"] = Get(unit, "softwareVersion"), ["wifiSetup"] = false, ["deviceXmlDataType"] = Get(message, "deviceXmlDataType"), ["metaData"] = metaData
            };
        }

        /// <summary>The backups (backups.json) that suit the unit: those taken of its part number, less those deleted.</summary>
        private List<Dictionary<string, object>> Backups(Dictionary<string, object> unit)
        {
            lock (_state)
            {
                return Data("backups.json").Where(b => unit != null && (string)Get(b, "partNumber") == (string)Get(unit, "partNumber") && !_deletedBackups.Contains((string)Get(b, "deviceBackupId"))).ToList();
            }
        }

        /// <summary>
        /// Queues the files of a backup that suits the unit for it, each to its data type, for the next sync to deliver.
        /// </summary>
        private (int, object) Restore(string unitId, string backupId)
        {
            var backup = Backups(Unit(unitId)).FirstOrDefault(b => (string)Get(b, "deviceBackupId") == backupId);
            if (backup == null)
            {
                return NotFound($"backup {backupId}");
            }

            foreach (var file in ((Get(backup, "files") as List<object>) ?? new List<object>()).OfType<Dictionary<string, object>>())
            {
                Enqueue(unitId, "restore", (string)Get(file, "dataType"), Get(file, "name") ?? Get(file, "file"), Get(file, "file"));
            }

            return (200, new Dictionary<string, object> { ["deviceBackupId"] = backupId, ["unitId"] = unitId });
        }

        /// <summary>
        /// Queues a store app's file for the unit, to the Connect IQ data type of the app's type; status 404 for an app that the
        /// unit's store list (apps.json) lacks.
        /// </summary>
        private object InstallApp(string unitId, string appId)
        {
            var app = UnitApps(unitId).OfType<Dictionary<string, object>>().FirstOrDefault(a => string.Equals((string)Get(a, "appId"), appId, StringComparison.OrdinalIgnoreCase) && Get(a, "file") != null);
            if (app != null)
            {
                Enqueue(unitId, "app", AppDataType((string)Get(app, "type")), Get(app, "name"), Get(app, "file"), app);
            }

            return new Dictionary<string, object> { ["appId"] = appId, ["status"] = app == null ? 404 : 200 };
        }

        private static string AppDataType(string type)
        {
            switch (type?.ToLowerInvariant())
            {
                case "watchface":
                    return "IQWatchFaces";
                case "widget":
                    return "IQWidgets";
                case "datafield":
                    return "IQDataFields";
                case "ciqaudiocontent":
                    return "IQAudioContentApps";
                default:
                    return "IQWatchApps";
            }
        }

        private IEnumerable<Dictionary<string, object>> HeldCharts(Dictionary<string, object> account) =>
            Data("charts.json").Where(c => ((Get(account, "charts") as List<object>) ?? new List<object>()).Contains(Get(c, "identifier")));

        private List<Dictionary<string, object>> MarineUnits(Dictionary<string, object> account) => AccountUnits(account).Where(u => (string)Get(u, "segmentType") == "Marine").ToList();

        /// <summary>
        /// The charts that the account holds (charts.json), compatible once a marine unit is registered to the account, which can
        /// download from then on.
        /// </summary>
        private object CustomerCharts(Dictionary<string, object> account)
        {
            var hasMarineUnit = MarineUnits(account).Any();
            var charts = HeldCharts(account).Select(c =>
            {
                var chart = new Dictionary<string, object>
                {
                    ["sellableChartRegionId"] = Get(c, "identifier"), ["groupCode"] = Get(c, "groupCode"), ["majorVersion"] = Get(c, "majorVersion"), ["minorVersion"] = Get(c, "minorVersion"),
                    ["downloadPartNumber"] = Get(c, "downloadPartNumber"), ["productName"] = Get(c, "name"), ["shortDescription"] = Get(c, "shortDescription"), ["isCompatibleToAnyDeviceOnAccount"] = hasMarineUnit
                };
                if (Get(c, "update") is Dictionary<string, object> update)
                {
                    chart["update"] = new Dictionary<string, object>
                    {
                        ["sellableChartRegionId"] = Get(c, "identifier"), ["groupCode"] = Get(c, "groupCode"), ["majorVersion"] = Get(update, "majorVersion"), ["minorVersion"] = Get(update, "minorVersion"),
                        ["downloadPartNumber"] = Get(update, "downloadPartNumber"), ["isFree"] = Get(update, "isFree") ?? false
                    };
                }

                return chart;
            }).ToList();
            return new Dictionary<string, object>
            {
                ["charts"] = charts,
                ["customerAccountStatus"] = new Dictionary<string, object> { ["statusCode"] = hasMarineUnit ? "Ok" : "RegisteredNoDevices", ["canDownload"] = hasMarineUnit },
                ["utcTimeStamp"] = DateTime.UtcNow.ToString("o")
            };
        }

        /// <summary>
        /// A held chart's manifest (its images, downloaded from here) or its unlocks (its card's GMA and the account's marine
        /// units, with no unlock code: the stand-in issues none); 403 for a chart the account does not hold.
        /// </summary>
        private (int, object) ChartContent(Dictionary<string, object> account, string regionId, bool manifest)
        {
            var chart = HeldCharts(account).FirstOrDefault(c => (string)Get(c, "identifier") == regionId);
            if (chart == null)
            {
                return (403, new Dictionary<string, object> { ["error"] = $"chart {regionId} is not on the account" });
            }

            if (!manifest)
            {
                var gma = (string)Get(chart, "gma");
                return (200, new Dictionary<string, object>
                {
                    ["gma"] = Convert.ToBase64String(Enumerable.Range(0, gma.Length / 2).Select(i => Convert.ToByte(gma.Substring(i * 2, 2), 16)).ToArray()),
                    ["deviceUnlocks"] = MarineUnits(account).Select(u => new Dictionary<string, object> { ["unitId"] = Get(u, "unitId"), ["unlock"] = null }).ToList()
                });
            }

            return (200, new Dictionary<string, object>
            {
                ["eulaUrls"] = new List<object>(), ["doesAccountSupportNMaps"] = false,
                ["downloadHosts"] = new Dictionary<string, object> { ["foregroundPrimaryHost"] = BaseUrl, ["backgroundPrimaryHost"] = BaseUrl, ["failoverHosts"] = new List<object>() },
                ["images"] = ((Get(chart, "images") as List<object>) ?? new List<object>()).OfType<Dictionary<string, object>>().Select(i => new Dictionary<string, object>
                {
                    ["partNumber"] = Get(i, "partNumber"), ["previewUrl"] = Get(i, "preview") == null ? null : FileUrl((string)Get(i, "preview")),
                    ["contentDeliverable"] = new Dictionary<string, object> { ["downloadUrl"] = FileUrl((string)Get(i, "file")), ["md5"] = Md5(DataFile(i).FullName), ["sizeInBytes"] = DataFile(i).Length },
                    ["additions"] = new List<object>()
                }).ToList()
            });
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
                ["fileUrl"] = new Dictionary<string, object> { ["url"] = FileUrl(Path.GetFileName(file)), ["isRelative"] = false, ["md5"] = Md5(file), ["size"] = new FileInfo(file).Length }
            };
        }

        private object SoftwareUpdate(Dictionary<string, object> software)
        {
            var file = Path.Combine(_dataFolder, "files", (string)Get(software, "file"));
            var url = FileUrl(Path.GetFileName(file));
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
        /// A web install's add-on endpoint: each product of dlc.json with files that suits the part number that the device
        /// description sends, its region files downloaded from here to the product's data types.
        /// </summary>
        private object ExternalDlcUpdates(string body)
        {
            var partNumber = Get((Json.Parse(body) as Dictionary<string, object>) ?? new Dictionary<string, object>(), "softwarePartNumber");
            return new Dictionary<string, object>
            {
                ["dlcUpdateDetails"] = Data("dlc.json").Where(p => ((Get(p, "devices") as List<object>) ?? new List<object>()).Contains(partNumber) && Regions(p).Any()).Select(p => new Dictionary<string, object>
                {
                    ["name"] = Get(p, "name"),
                    ["downloads"] = Regions(p).Select(r => new Dictionary<string, object>
                    {
                        ["downloadKey"] = Get(r, "contentPartNumber"), ["downloadUrl"] = FileUrl((string)Get(r, "file")), ["sizeInBytes"] = DataFile(r).Length,
                        ["md5"] = Md5(DataFile(r).FullName), ["dataTypes"] = Get(p, "dataTypes")
                    }).ToList()
                }).ToList()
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
                content["imageUrl"] = FileUrl((string)Get(item, "image"));
                content["previewUrls"] = ((Get(item, "previews") as List<object>) ?? new List<object>()).Select(p => FileUrl((string)p)).ToList();
                if (Get(item, "file") is string name)
                {
                    var file = Path.Combine(_dataFolder, "files", name);
                    content["downloadUrl"] = FileUrl(name);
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
            Data("units.json").FirstOrDefault(u => Text(Get(u, "unitId")) == unitId);

        private IEnumerable<Dictionary<string, object>> Software() => Data("software.json");

        private static object Get(Dictionary<string, object> values, string key) => values.TryGetValue(key, out var value) ? value : null;

        /// <summary>A JSON value as the text of a path or query (a number without a fraction as an integer).</summary>
        private static string Text(object value) => Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);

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

        private static void Send(HttpListenerResponse response, int status, string json, string contentType = "application/json")
        {
            var bytes = Encoding.UTF8.GetBytes(json);
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
