// What the start does: engine paths, server, scene table, first scene, frames and typed input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

public class Start : IDisposable
{
    // The scene that Boot loads first (the start's --scene option).
    public string FirstScene = "SplashScene";
    // Game time that runs after each tap, click or key line.
    const float SecondsAfterInput = 1f;

    readonly string repo;
    readonly string data;
    // The game's types by full name, then by simple name (the first in the assembly's order).
    readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
    IList<string> scenes = new List<string>();
    GameServerStandIn server;

    public Start(string repo, string data)
    {
        this.repo = repo;
        this.data = data;
        Type[] all = typeof(AppConfig).Assembly.GetTypes();
        foreach (Type t in all) types[t.FullName] = t;
        foreach (Type t in all) types.TryAdd(t.Name, t);
    }

    public bool QuitRequested { get { return quit || Runtime.QuitRequested; } }
    bool quit;

    public static string FindRepo()
    {
        string given = Environment.GetEnvironmentVariable("GAME_REPO");
        if (!string.IsNullOrEmpty(given))
        {
            return Path.GetFullPath(given);
        }
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (dir != null && !File.Exists(Path.Combine(dir.FullName, "src", "Game.csproj")))
        {
            dir = dir.Parent;
        }
        if (dir == null)
        {
            throw new InvalidOperationException("no repo above " + AppContext.BaseDirectory);
        }
        return dir.FullName;
    }

    public void Boot()
    {
        Directory.CreateDirectory(data);
        Runtime.Init(data, Path.Combine(repo, "StreamingAssets"), Path.Combine(repo, "Resources"));
        ProjectSettings.Apply();
        foreach (var scene in SceneTable.Scenes)
        {
            var roots = new List<Type>();
            var settings = new List<string>();
            foreach (string entry in scene.Value)
            {
                // "Type field=value ...": a root and the settings of its fields.
                string[] parts = entry.Split(new[] { ' ' }, 2);
                string name = parts[0];
                Type t = FindType(name);
                if (t == null)
                {
                    Console.WriteLine("[start] scene " + scene.Key + ": " + name + " is not in the build");
                }
                else
                {
                    roots.Add(t);
                    settings.Add(parts.Length > 1 ? parts[1] : null);
                }
            }
            Runtime.RegisterScene(scene.Key, roots.ToArray(), settings.ToArray());
        }
        server = GameServerStandIn.Start(Path.Combine(repo, "StreamingAssets", "datamodel.json"));
        AppConfig.serverUrl = server.Url;
        Console.WriteLine("[start] loading " + FirstScene);
        Runtime.LoadScene(FirstScene);
        Run(SecondsAfterInput);
    }

    public void Command(string line)
    {
        string[] words = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        string verb = words[0];
        string arg = words.Length > 1 ? words[1].Trim() : "";
        try
        {
            switch (verb)
            {
                case "tap": Tap(arg); Run(SecondsAfterInput); break;
                case "click": Click(arg); Run(SecondsAfterInput); break;
                case "key": Runtime.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg)); Run(SecondsAfterInput); break;
                case "wait": Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
                case "get": Console.WriteLine("[get] " + arg + " = " + Show(Get(arg))); break;
                case "quit": quit = true; Console.WriteLine("[start] quit"); break;
                case "server": ServerCommand(arg); break;
                default: Console.WriteLine("[start] unknown line: " + line); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("[start] " + line + ": " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
        }
    }

    void Run(float seconds)
    {
        int frames = Math.Max(1, (int)Math.Round(seconds * 60f));
        for (int i = 0; i < frames && !QuitRequested; i++)
        {
            Runtime.Frame();
            // A new list on every call.
            IList<string> now = Runtime.LoadedScenes;
            foreach (string s in now.Except(scenes)) Console.WriteLine("[scene] loaded " + s);
            foreach (string s in scenes.Except(now)) Console.WriteLine("[scene] unloaded " + s);
            scenes = now;
        }
    }

    // "Type.Method": calls the public method that the scene's button is wired to.
    void Tap(string line)
    {
        // "Type.Method 2": the values that the button passes, as its scene wires them.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        string target = words[0];
        // "Type.member.1.Method": the method of the object that the path before it names.
        int lastDot = target.LastIndexOf('.');
        if (lastDot < 0) throw new ArgumentException("expected Type.member: " + target);
        object owner = Get(target.Substring(0, lastDot));
        string member = target.Substring(lastDot + 1);
        MethodInfo m = owner.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .Where(x => x.Name == member && x.GetParameters().Length >= words.Length - 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
        if (m == null) throw new MissingMethodException(owner.GetType().Name, member);
        object[] values = m.GetParameters().Select((p, i) => i + 1 < words.Length
            ? (p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, words[i + 1], true) : Convert.ChangeType(words[i + 1], p.ParameterType, System.Globalization.CultureInfo.InvariantCulture))
            : p.HasDefaultValue ? p.DefaultValue
            : (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null)).ToArray();
        Console.WriteLine("[input] tap " + line);
        object result = m.Invoke(owner, values);
        if (result is System.Collections.IEnumerator routine && owner is MonoBehaviour mb)
        {
            mb.StartCoroutine(routine);
        }
    }

    // "Type.field": fires the onClick listeners of a Button field.
    void Click(string target)
    {
        object button = Get(target);
        if (button == null) throw new NullReferenceException(target + " is null");
        object onClick = Member(button, "onClick");
        Console.WriteLine("[input] click " + target);
        onClick.GetType().GetMethod("Invoke", Type.EmptyTypes).Invoke(onClick, null);
    }

    // "Type.member.member...": reads fields and properties from the live component of that type
    // ("Type" alone: the component).
    object Get(string path)
    {
        object owner; string rest;
        Resolve(path, out owner, out rest);
        object value = owner;
        if (rest == null) return value;
        foreach (string name in rest.Split('.'))
        {
            value = Member(value, name);
        }
        return value;
    }

    // The live component of the path's type (or of the part of that name), or the static member of
    // that type that the path starts with; rest is the path after it, or null.
    void Resolve(string path, out object owner, out string rest)
    {
        int dot = path.IndexOf('.');
        string typeName = dot < 0 ? path : path.Substring(0, dot);
        rest = dot < 0 ? null : path.Substring(dot + 1);
        Type t = FindType(typeName);
        if (t == null)
        {
            // "Name.member": the component of the live scene part named so (its name= setting).
            GameObject part = GameObject.Find(typeName);
            if (part == null) throw new ArgumentException("no type or live part " + typeName);
            owner = part.GetComponent<MonoBehaviour>();
            return;
        }
        string first = rest == null ? null : rest.Split('.')[0];
        MemberInfo statics = first == null ? null : t.GetMember(first, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy).FirstOrDefault(m => m is FieldInfo || m is PropertyInfo);
        if (statics != null)
        {
            // A static member: "Type.staticMember.member..."
            owner = statics is FieldInfo f ? f.GetValue(null) : ((PropertyInfo)statics).GetValue(null);
            rest = rest.Contains('.') ? rest.Substring(first.Length + 1) : null;
            return;
        }
        owner = Runtime.FindObject(t);
        if ((UnityEngine.Object)owner == null) throw new ArgumentException("no live " + typeName);
    }

    // A type of the game by full name, else by simple name; null if none.
    Type FindType(string name)
    {
        Type t;
        return types.TryGetValue(name, out t) ? t : null;
    }

    static object Member(object owner, string name)
    {
        if (owner == null) return null;
        // A number indexes a list or an array: "cards.1" is the second card.
        int index;
        if (owner is System.Collections.IList list && int.TryParse(name, out index)) return list[index];
        for (Type t = owner.GetType(); t != null; t = t.BaseType)
        {
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            FieldInfo f = t.GetField(name, all);
            if (f != null) return f.GetValue(owner);
            PropertyInfo p = t.GetProperty(name, all);
            if (p != null && p.GetIndexParameters().Length == 0) return p.GetValue(owner);
        }
        throw new MissingMemberException(owner.GetType().Name, name);
    }

    static string Show(object value)
    {
        if (value == null) return "null";
        if (value is string s) return s;
        if (value is System.Collections.IEnumerable e)
        {
            return "[" + string.Join(", ", e.Cast<object>().Select(Show)) + "]";
        }
        return value.ToString();
    }

    // "server down" refuses connections, "server up" listens again, "server fail <ErrorCode>"
    // answers the next game request with that error (the stand-in's Unreachable and FailNext).
    void ServerCommand(string arg)
    {
        string[] words = arg.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        string what = words.Length > 0 ? words[0] : string.Empty;
        if (what == "down") server.Unreachable = true;
        else if (what == "up") server.Unreachable = false;
        else if (what == "fail" && words.Length > 1) server.FailNext((ErrorCode)Enum.Parse(typeof(ErrorCode), words[1], true));
        else if (what == "reward" && words.Length > 2) server.SendReward(words[1], int.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture));
        else throw new ArgumentException("expected: server down | server up | server fail <ErrorCode> | server reward <lootId> <amount>");
        Console.WriteLine("[input] server " + arg);
    }

    public void Dispose()
    {
        if (server != null)
        {
            server.Stop();
            server = null;
        }
    }
}
