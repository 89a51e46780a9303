// Stand-in for the game's web service (quizgame.example/webservice and content.example), which
// can't be had: answers each f= call in the formats the game's scripts parse, from the plain files
// in data/ and the game's own clothes catalogue (Resources/JSON), keeping every change in memory
// for the run. The game reaches it through the setting http_proxy=http://127.0.0.1:PORT.
using System.Globalization;
using System.Text.Json;
using System.Xml.Linq;

public static class QuizServer
{
    public static void Main(string[] args) => Create(args).Run();

    public static WebApplication Create(string[] args)
    {
        var app = WebApplication.Create(args);
        string Data(string path) => Path.Combine(AppContext.BaseDirectory, path);
        string version = app.Configuration["GameVersion"] ?? "1";
        var pupils = XElement.Load(Data("data/pupils.xml")).Elements("User").ToList();
        var isNew = pupils.ToDictionary(p => p.Element("Matricula").Value, p => p.Attribute("New") != null);
        var awarded = pupils.ToDictionary(p => p.Element("Matricula").Value, p => ((string)p.Attribute("Awarded") ?? "").Split(' ').ToHashSet());
        pupils.ForEach(p => p.RemoveAttributes());
        var lessons = Directory.GetFiles(Data("data/lessons"), "*.xml").Select(XElement.Load).OrderBy(l => (int)l.Element("id")).ToList();
        var colors = File.ReadAllLines(Data("data/colors.txt")).Where(l => l != "").ToList();
        // Each line: rule (first: a lesson done; perfect: all answers right), then NAME^DESCRIPTION^IMAGE.
        var achievements = File.ReadAllLines(Data("data/achievements.txt")).Where(l => l != "").Select(l => l.Split('^', 2)).ToList();
        var slots = new Dictionary<string, (string file, string folder, string element)>
        {
            ["HEAD"] = ("HairData", "Cabeca", "head"), ["FACE"] = ("FaceData", "Boneco", "face"), ["TORSO"] = ("ShirtsData", "Torso", "torso"),
            ["LEGS"] = ("LegsData", "Calcas", "leg"), ["SHOES"] = ("ShoesData", "Sapatos", "shoes")
        };
        var catalogue = slots.SelectMany(s => JsonDocument.Parse(File.ReadAllText(Data($"Resources/JSON/{s.Value.file}.json"))).RootElement
            .GetProperty("cloths").EnumerateArray().Select(c => (type: s.Key, name: c.GetProperty("name").GetString(), lvl: c.GetProperty("lvl").GetInt32()))
            .Select(c => (c.type, c.name, path: $"sprites/{s.Value.folder}/{c.name}", c.lvl))).ToList();
        string Items(IEnumerable<(string type, string name, string path, int lvl)> items) => string.Join("~", items.Select(c => c.name + "^" + c.path));
        string Achievements(string mat, bool won) => string.Join("~", achievements.Where(a => awarded[mat].Contains(a[0]) == won).Select(a => a[1]));

        string Answer(IQueryCollection q)
        {
            string mat = q["mat"], n = q["n"];
            var pupil = pupils.FirstOrDefault(p => p.Element("Matricula").Value == (mat ?? n));
            switch (q["f"].ToString())
            {
                case "": return "<html><body>quizgame</body></html>";
                case "retornaversao": return version;
                case "tryconnect":
                    if (pupil == null) return "e_aluno nao encontrado";
                    string user = pupil.ToString(SaveOptions.DisableFormatting);
                    return isNew[n] ? "newbie#" + user
                        : "lessonlist#" + string.Concat(lessons.Select(l => $"{l.Element("id").Value}^{l.Element("Titulo").Value}^{l.Element("Tipo").Value}#")) + user;
                case "getitemimg": return string.Join("~", catalogue.Select(c => c.path).Concat(achievements.Select(a => a[1].Split('^')[2])).Distinct());
                case "getitem":
                    int level = (int)pupil.Element("Level");
                    var slot = catalogue.Where(c => c.type == q["type"]).ToList();
                    return Items(slot.Where(c => c.lvl <= level)) + "?" + Items(slot.Where(c => c.lvl > level));
                case "getcolors": return string.Join("?", colors);
                case "getlesson": return lessons.First(l => l.Element("id").Value == n).ToString();
                case "setxp":
                    pupil.SetElementValue("Points", q["xp"]);
                    pupil.SetElementValue("XP", q["xp"]);
                    pupil.SetElementValue("Level", q["lvl"]);
                    return "ok";
                case "lessondone":
                    var lesson = lessons.FirstOrDefault(l => l.Element("id").Value == q["lid"]);
                    if (pupil == null || lesson == null) return "e_parametros";
                    var marks = q["mark"].ToString().Split('/');
                    var right = lesson.Descendants("Perguntas").Select((p, i) => i < marks.Length && marks[i] == p.Attribute("CorrectAnswer").Value ? "1" : "0").ToList();
                    double ratio = right.Count(r => r == "1") / (double)right.Count;
                    var won = achievements.Where(a => !awarded[mat].Contains(a[0]) && (a[0] == "first" || a[0] == "perfect" && ratio == 1)).ToList();
                    won.ForEach(a => awarded[mat].Add(a[0]));
                    return $"{(ratio >= 0.7 ? "passed" : "failed")}_{ratio.ToString("0.##", CultureInfo.InvariantCulture)}_{string.Join("/", right)}_{q["lid"]}_"
                        + (won.Count > 0 ? string.Join("~", won.Select(a => a[1])) : "noachieves");
                case "achieves": return Achievements(mat, true) + "?" + Achievements(mat, false);
                case "checkitem":
                    string add = q["add"];
                    pupil.SetElementValue(slots.Values.First(s => add.Contains("/" + s.folder + "/")).element, add);
                    return "ok";
                case "swapcolors":
                    var body = pupil.Element("body").Value.Split('?');
                    body[q["eyesorskin"] == "0" ? 1 : 0] = q["color"].ToString().Replace(',', '$');
                    pupil.SetElementValue("body", string.Join("?", body));
                    return "ok";
                case "setstatus": isNew[mat] = false; return "ok";
                case "resetstatus": isNew[mat] = true; return "ok";
                case "getlvlupclo":
                    int old = int.Parse(q["oldlvl"]), current = int.Parse(q["curlvl"]);
                    return string.Concat(catalogue.Where(c => c.lvl > old && c.lvl <= current).Select(c => c.path + "?"));
                default: return "e_funcao";
            }
        }

        app.MapGet("{**path}", (HttpRequest request) =>
        {
            string path = request.Path.Value;
            if (path.EndsWith(".png"))
            {
                string file = Data("data/images/" + Path.GetFileName(path));
                return File.Exists(file) ? Results.File(File.ReadAllBytes(file), "image/png") : Results.NotFound();
            }
            lock (pupils) return Results.Text(Answer(request.Query));
        });
        return app;
    }
}
