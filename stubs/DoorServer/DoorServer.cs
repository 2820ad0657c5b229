// Stand-in for the app's web server: an HttpListener on 127.0.0.1 answering the app's /api/* calls
// from in-memory state loaded from seed.json. Plain on purpose: a stand-in, not a product.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace StandIn
{
    public class DoorServer
    {
        const string Approved = "物业审核通过", Pending = "审核中";

        static readonly JsonSerializerOptions ReadOptions = new JsonSerializerOptions
        { IncludeFields = true, PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip };
        static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions
        { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        // Paths anyone may call; every other known path needs a user's Basic credentials.
        static readonly HashSet<string> Anonymous = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "/api/user/checkMobile", "/api/user/checkEmail", "/api/user/reg", "/api/lock/sendCodeEmail",
            "/api/lock/verifyEmail", "/api/lock/newPassword", "/api/lock/progress", "/api/lock/droidVersion",
            "/api/lock/version",
        };

        readonly object _gate = new object();
        readonly string _seedPath;
        readonly byte[] _package;
        readonly Dictionary<string, Func<User, Dictionary<string, string>, Reply>> _routes;
        Seed _s;
        HashSet<string> _read;                 // "mobile|noticeId" of the notices a user has read
        Dictionary<string, string> _codes;     // lower-case email -> 6-digit code
        List<KeyValuePair<string, int>> _opened;
        int _nextId;
        HttpListener _listener;

        /// <summary>Where the mail with the password-reset code goes, one line each.</summary>
        public TextWriter Output { get; set; } = Console.Out;

        /// <summary>While reset, each request waits here before it is served, as over a slow network.</summary>
        public ManualResetEventSlim Answering { get; } = new ManualResetEventSlim(true);

        /// <summary>The prefix given to Start, or null when stopped.</summary>
        public string Url { get; private set; }

        /// <summary>seed.json beside this assembly (projects referencing DoorServer get it copied).</summary>
        public static string DefaultSeed => Path.Combine(AppContext.BaseDirectory, "seed.json");

        public DoorServer(string seedPath, byte[] package = null)
        {
            _seedPath = seedPath;
            _package = package ?? File.ReadAllBytes(typeof(DoorServer).Assembly.Location);
            Reset();
            _routes = new Dictionary<string, Func<User, Dictionary<string, string>, Reply>>(StringComparer.OrdinalIgnoreCase)
            {
                ["/api/lock/auth"] = (u, p) => Ok(AuthData(u)),
                ["/api/lock/open"] = OpenDoor,
                ["/api/user/pay"] = (u, p) => { u.paid = true; return Ok(null, "激活成功"); },
                ["/api/lock/contact"] = Contact,
                ["/api/lock/communityNotice"] = NoticeCounts,
                ["/api/lock/communityNoticeInfo"] = NoticeList,
                ["/api/user/checkMobile"] = (u, p) => string.IsNullOrEmpty(Get(p, "mobile")) ? Fail("请输入手机号")
                    : FindUser(Get(p, "mobile")) != null ? Fail("该手机号已注册") : Ok(null, "手机号可用"),
                ["/api/user/checkEmail"] = (u, p) => string.IsNullOrEmpty(Get(p, "email")) ? Fail("请输入邮箱")
                    : FindByEmail(Get(p, "email")) != null ? Fail("该邮箱已注册") : Ok(null, "邮箱可用"),
                ["/api/user/reg"] = Register,
                ["/api/user/updatePassword"] = UpdatePassword,
                ["/api/lock/sendCodeEmail"] = SendCode,
                ["/api/lock/verifyEmail"] = (u, p) => CodeFits(p) ? Ok(null, "验证成功") : Fail("验证码错误"),
                ["/api/lock/newPassword"] = NewPassword,
                ["/api/user/authority"] = Authority,
                ["/api/user/addChild"] = AddChild,
                ["/api/user/deleteChild"] = DeleteChild,
                ["/api/lock/Check"] = Check,
                ["/api/lock/districs"] = (u, p) => Ok(new { district = _s.districts.Select(d => new { d.id, d.name, d.parentid }) }),
                ["/api/lock/communitys"] = (u, p) => Ok(new
                {
                    district = _s.communities.Where(c => c.district == Int(p, "id")).Select(c => new { c.id, c.name })
                }),
                ["/api/lock/progress"] = Progress,
                ["/api/user/info"] = (u, p) => Ok(new { email = u.email ?? "", mobile = u.mobile, idNumber = u.idNumber ?? "", name = u.name ?? "" }),
                ["/api/lock/version"] = (u, p) => Ok(new { version = _s.version }),
            };
        }

        /// <summary>Throws the state away and loads the seed again (codes, read marks and opens too).</summary>
        public void Reset()
        {
            var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(_seedPath), ReadOptions);
            lock (_gate)
            {
                _s = seed;
                _read = new HashSet<string>();
                _codes = new Dictionary<string, string>();
                _opened = new List<KeyValuePair<string, int>>();
                _nextId = Math.Max(
                    _s.houses.SelectMany(h => h.subs).Select(x => x.id).DefaultIfEmpty(0).Max(),
                    _s.communities.SelectMany(c => c.notices).Select(n => n.id).DefaultIfEmpty(0).Max()) + 1;
            }
        }

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Listens on prefix (e.g. "http://127.0.0.1:PORT/"); each request runs on a thread-pool thread.</summary>
        public void Start(string prefix)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            _listener = listener;
            Url = prefix;
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); }
                    catch (Exception) { return; }
                    ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
                }
            }) { IsBackground = true, Name = "DoorServer" }.Start();
        }

        public void Stop()
        {
            var l = _listener;
            _listener = null;
            Url = null;
            if (l != null) l.Close();
        }

        // ---- read surface for tests ----

        public bool IsRegistered(string mobile) { lock (_gate) return FindUser(mobile) != null; }
        public bool IsPaid(string mobile) { lock (_gate) return FindUser(mobile)?.paid ?? false; }
        public string PasswordOf(string mobile) { lock (_gate) return FindUser(mobile)?.password; }

        /// <summary>The numbers of the sub IDs of a house (e.g. "A101-1").</summary>
        public IList<string> SubIdsOf(string houseId)
        {
            lock (_gate) return _s.houses.FirstOrDefault(h => h.id.ToString() == houseId)?.subs.Select(x => x.number).ToList() ?? new List<string>();
        }

        /// <summary>The code last mailed to email and not yet spent, or null.</summary>
        public string CodeOf(string email)
        {
            lock (_gate) return _codes.TryGetValue((email ?? "").ToLowerInvariant(), out var c) ? c : null;
        }

        /// <summary>Names of the communities /api/lock/auth lists for the user (members and applicants).</summary>
        public IList<string> CommunitiesOf(string mobile)
        {
            lock (_gate) { var u = FindUser(mobile); return u == null ? new List<string>() : Listed(u).Select(c => c.name).ToList(); }
        }

        /// <summary>Progress of the user: (community id, unit name, state) as /api/lock/progress answers.</summary>
        public IList<Tuple<int, string, string>> ProgressOf(string mobile)
        {
            lock (_gate)
            {
                var u = FindUser(mobile);
                if (u == null) return new List<Tuple<int, string, string>>();
                return u.units.Select(x => Tuple.Create(x.community, x.unit, Approved))
                    .Concat(u.applications.Select(x => Tuple.Create(x.community, x.unit, Pending))).ToList();
            }
        }

        /// <summary>The door ids the user opened successfully, in order.</summary>
        public IList<int> OpenedBy(string mobile)
        {
            lock (_gate) return _opened.Where(x => x.Key == mobile).Select(x => x.Value).ToList();
        }

        // ---- changes a test may make, as the property office would ----

        /// <summary>Posts a notice now; it is unread for everybody.</summary>
        public void AddNotice(int communityId, int categoryId, string subject, string html)
        {
            lock (_gate) Comm(communityId).notices.Add(new Notice
            {
                id = _nextId++, category = categoryId, subject = subject, content = html,
                posttime = DateTime.Now.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture)
            });
        }

        /// <summary>Approves the user's application for the community: it becomes membership of unit.</summary>
        public void Approve(string mobile, int communityId, string unit)
        {
            lock (_gate)
            {
                var u = FindUser(mobile);
                u.applications.RemoveAll(a => a.community == communityId);
                if (!u.units.Any(m => m.community == communityId && m.unit == unit))
                    u.units.Add(new Place { community = communityId, unit = unit });
            }
        }

        // ---- HTTP ----

        class Reply { public int Status = 200; public bool Challenge; public object Body; }

        static Reply Ok(object data, string message = "成功") => new Reply { Body = new { success = true, message, data } };
        static Reply Fail(string message) => new Reply { Body = new { success = false, message, data = (object)null } };

        void Serve(HttpListenerContext ctx)
        {
            Answering.Wait();
            int status = 200;
            bool challenge = false;
            string type = "application/json; charset=utf-8";
            byte[] body;
            try
            {
                var req = ctx.Request;
                string raw = req.RawUrl ?? "/";
                int q = raw.IndexOf('?');
                string path = (q < 0 ? raw : raw.Substring(0, q)).TrimEnd('/');
                var p = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                if (q >= 0) ParseForm(raw.Substring(q + 1), p);
                if (req.HasEntityBody)
                    using (var r = new StreamReader(req.InputStream, Encoding.UTF8)) ParseForm(r.ReadToEnd(), p);

                if (path.Equals("/api/lock/droidVersion", StringComparison.OrdinalIgnoreCase))
                {
                    body = _package;
                    type = "application/vnd.android.package-archive";
                }
                else
                {
                    Reply reply;
                    lock (_gate)
                    {
                        reply = Handle(path, p, req.Headers["Authorization"]);
                        body = JsonSerializer.SerializeToUtf8Bytes(reply.Body, WriteOptions);
                    }
                    status = reply.Status;
                    challenge = reply.Challenge;
                }
            }
            catch (Exception e)
            {
                status = 500;
                body = JsonSerializer.SerializeToUtf8Bytes(new { success = false, message = e.Message, data = (object)null }, WriteOptions);
            }
            try
            {
                var resp = ctx.Response;
                resp.StatusCode = status;
                resp.ContentType = type;
                if (challenge) resp.AddHeader("WWW-Authenticate", "Basic realm=\"door\"");
                resp.ContentLength64 = body.Length;
                resp.OutputStream.Write(body, 0, body.Length);
                resp.Close();
            }
            catch (Exception) { /* the client went away */ }
        }

        Reply Handle(string path, Dictionary<string, string> p, string authorization)
        {
            if (!_routes.TryGetValue(path, out var route))
                return new Reply { Status = 404, Body = new { success = false, message = "接口不存在: " + path, data = (object)null } };
            User me = null;
            if (!Anonymous.Contains(path))
            {
                me = Caller(authorization);
                if (me == null)
                    return new Reply { Status = 401, Challenge = true, Body = new { success = false, message = "用户名或密码错误", data = (object)null } };
            }
            return route(me, p);
        }

        /// <summary>Query strings and form bodies alike: a=1&amp;b=2, URL-encoded UTF-8.</summary>
        static void ParseForm(string s, Dictionary<string, string> p)
        {
            foreach (var part in s.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int i = part.IndexOf('=');
                p[Decode(i < 0 ? part : part.Substring(0, i))] = i < 0 ? "" : Decode(part.Substring(i + 1));
            }
        }

        static string Decode(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));
        static string Get(Dictionary<string, string> p, string key) => p.TryGetValue(key, out var v) ? v : null;
        static int Int(Dictionary<string, string> p, string key) => int.TryParse(Get(p, key), out var v) ? v : -1;

        User Caller(string authorization)
        {
            if (authorization == null || !authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase)) return null;
            string text;
            try { text = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6).Trim())); }
            catch (FormatException) { return null; }
            int i = text.IndexOf(':');
            if (i < 0) return null;
            var u = FindUser(text.Substring(0, i));
            return u != null && u.password == text.Substring(i + 1) ? u : null;
        }

        // ---- state helpers ----

        User FindUser(string mobile) => _s.users.FirstOrDefault(u => u.mobile == mobile);
        User FindByEmail(string email) => _s.users.FirstOrDefault(u => string.Equals(u.email, email, StringComparison.OrdinalIgnoreCase));
        Community Comm(int id) => _s.communities.FirstOrDefault(c => c.id == id);
        bool IsMember(User u, int community, string unit) => u.units.Any(m => m.community == community && m.unit == unit);

        /// <summary>The communities /api/lock/auth lists: the user's units' and applications', by id.</summary>
        List<Community> Listed(User u) =>
            u.units.Concat(u.applications).Select(x => x.community).Distinct().OrderBy(id => id)
                .Select(Comm).Where(c => c != null).ToList();

        // ---- endpoints ----

        object AuthData(User u) => Listed(u).Select(c => new
        {
            community = new
            {
                c.id,
                c.name,
                damen = c.gates.Select(g => new { g.id, g.name, auth = u.paid }),
                unit = c.units.Where(x => IsMember(u, c.id, x.name))
                    .Select(x => new { x.name, devices = x.devices.Select(d => new { d.id, d.name, auth = true }) }),
            }
        }).ToList();

        Reply OpenDoor(User u, Dictionary<string, string> p)
        {
            int id = Int(p, "id");
            var c = _s.communities.FirstOrDefault(x => x.gates.Any(g => g.id == id) || x.units.Any(n => n.devices.Any(d => d.id == id)));
            if (c == null) return Fail("门锁不存在");
            if (!Listed(u).Contains(c)) return Fail("无权限，请联系物业");
            if (c.gates.Any(g => g.id == id))
            {
                if (!u.paid) return Fail("门锁未激活");
            }
            else if (!IsMember(u, c.id, c.units.First(n => n.devices.Any(d => d.id == id)).name))
                return Fail("无权限，请联系物业");
            _opened.Add(new KeyValuePair<string, int>(u.mobile, id));
            return Ok(null, "开门成功");
        }

        Reply Contact(User u, Dictionary<string, string> p)
        {
            var c = Comm(Int(p, "communityId"));
            if (c == null) return Fail("小区不存在");
            return Ok(new { communityName = c.name, information = c.contacts.Select(x => new { x.name, x.tel_phone }) });
        }

        Reply NoticeCounts(User u, Dictionary<string, string> p)
        {
            var c = Comm(Int(p, "communityId"));
            if (c == null) return Fail("小区不存在");
            return Ok(new
            {
                communityname = c.name,
                category = _s.categories.Select(k => new
                {
                    k.id, k.name,
                    count = c.notices.Count(n => n.category == k.id && !_read.Contains(u.mobile + "|" + n.id))
                }).ToList(),
            });
        }

        Reply NoticeList(User u, Dictionary<string, string> p)
        {
            var c = Comm(Int(p, "communityId"));
            if (c == null) return Fail("小区不存在");
            var k = _s.categories.FirstOrDefault(x => x.id == Int(p, "id"));
            if (k == null) return Fail("通知类别不存在");
            var list = c.notices.Where(n => n.category == k.id)
                .OrderByDescending(n => DateTime.Parse(n.posttime, CultureInfo.InvariantCulture)).ToList();
            foreach (var n in list) _read.Add(u.mobile + "|" + n.id);
            return Ok(new
            {
                category = new { k.id, k.name },
                list = list.Select(n => new
                {
                    n.subject, n.content,
                    posttime = DateTime.Parse(n.posttime, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture)
                }).ToList(),
            });
        }

        Reply Register(User _, Dictionary<string, string> p)
        {
            string mobile = Get(p, "mobile"), email = Get(p, "email"), password = Get(p, "password");
            if (string.IsNullOrEmpty(mobile) || string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
                return Fail("注册信息不完整");
            if (FindUser(mobile) != null) return Fail("该手机号已注册");
            if (FindByEmail(email) != null) return Fail("该邮箱已注册");
            _s.users.Add(new User { mobile = mobile, email = email, password = password, uuid = Get(p, "uuid") ?? "", name = "", idNumber = "" });
            return Ok(null, "注册成功");
        }

        Reply UpdatePassword(User u, Dictionary<string, string> p)
        {
            string n1 = Get(p, "newPassword"), n2 = Get(p, "newPassword2");
            if (Get(p, "oldPassword") != u.password) return Fail("原密码错误");
            if (string.IsNullOrEmpty(n1)) return Fail("新密码不能为空");
            if (n1 != n2) return Fail("两次输入的新密码不一致");
            u.password = n1;
            return Ok(null, "密码已修改");
        }

        Reply SendCode(User _, Dictionary<string, string> p)
        {
            var u = FindByEmail(Get(p, "email"));
            if (u == null) return Fail("该邮箱未注册");
            string code = Random.Shared.Next(0, 1000000).ToString("D6");
            _codes[u.email.ToLowerInvariant()] = code;
            Output.WriteLine("[DoorServer mail] to " + u.email + ": 您的验证码是 " + code);
            Output.Flush();
            return Ok(null, "验证码已发送");
        }

        bool CodeFits(Dictionary<string, string> p) =>
            _codes.TryGetValue((Get(p, "email") ?? "").ToLowerInvariant(), out var code) && code == Get(p, "Code");

        Reply NewPassword(User _, Dictionary<string, string> p)
        {
            if (!CodeFits(p)) return Fail("验证码错误或已失效");
            if (string.IsNullOrEmpty(Get(p, "Password"))) return Fail("密码不能为空");
            FindByEmail(Get(p, "email")).password = Get(p, "Password");
            _codes.Remove(Get(p, "email").ToLowerInvariant());
            return Ok(null, "密码已重置");
        }

        Reply Authority(User u, Dictionary<string, string> p)
        {
            var houses = _s.houses.Where(h => h.master == u.mobile || h.subs.Any(x => x.holder == u.mobile));
            return Ok(houses.GroupBy(h => h.community).OrderBy(g => g.Key).Select(g => new
            {
                community = new
                {
                    Comm(g.Key).name,
                    house = g.Select(h => new
                    {
                        h.master_id, h.name, h.id,
                        child = h.master == u.mobile ? h.subs.Select(x => new { x.id, x.number }).ToList() : null,
                    }).ToList(),
                }
            }).ToList());
        }

        Reply AddChild(User u, Dictionary<string, string> p)
        {
            var h = _s.houses.FirstOrDefault(x => x.id == Int(p, "id"));
            if (h == null) return Fail("房屋不存在");
            if (h.master != u.mobile) return Fail("只有户主可以添加子ID");
            if (h.subs.Count >= 5) return Fail("每户最多5个子ID");
            int n = 1;
            while (h.subs.Any(x => x.number == h.master_id + "-" + n)) n++;
            var sub = new SubId { id = _nextId++, number = h.master_id + "-" + n };
            h.subs.Add(sub);
            return Ok(new { cid = sub.number, sub.id }, "添加成功");
        }

        Reply DeleteChild(User u, Dictionary<string, string> p)
        {
            int id = Int(p, "id");
            var h = _s.houses.FirstOrDefault(x => x.subs.Any(s => s.id == id));
            if (h == null) return Fail("子ID不存在");
            if (h.master != u.mobile) return Fail("只有户主可以删除子ID");
            h.subs.RemoveAll(s => s.id == id);
            return Ok(null, "删除成功");
        }

        Reply Check(User u, Dictionary<string, string> p)
        {
            string idNumber = Get(p, "IdNumber");
            if (!string.IsNullOrEmpty(idNumber))
            {
                var r = _s.register.FirstOrDefault(x => x.idNumber == idNumber);
                if (r == null) return Fail("未找到该身份证号的住户信息");
                if (!IsMember(u, r.community, r.unit)) u.units.Add(new Place { community = r.community, unit = r.unit });
                u.applications.RemoveAll(a => a.community == r.community);
                if (string.IsNullOrEmpty(u.idNumber)) u.idNumber = idNumber;
                return Ok(null, "认证成功");
            }
            var c = Comm(Int(p, "CommunityId"));
            if (c == null) return Fail(Get(p, "CommunityId") == null ? "请输入身份证号或选择小区" : "小区不存在");
            if (u.units.Any(m => m.community == c.id)) return Ok(null, "您已是该小区住户");
            if (!u.applications.Any(a => a.community == c.id)) u.applications.Add(new Place { community = c.id, unit = "" });
            return Ok(null, "申请已提交，" + Pending);
        }

        Reply Progress(User _, Dictionary<string, string> p)
        {
            var u = FindUser(Get(p, "mobile"));
            if (u == null) return Fail("用户不存在");
            var all = u.units.Select(x => new { x.community, x.unit, state = Approved })
                .Concat(u.applications.Select(x => new { x.community, x.unit, state = Pending })).ToList();
            return Ok(all.GroupBy(x => x.community).OrderBy(g => g.Key).Select(g => new
            {
                community = new { id = g.Key, unit = g.Select(x => new { name = x.unit, x.state }).ToList() }
            }).ToList());
        }
    }
}
