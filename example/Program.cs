// The start: a console host that builds each scene from the game's classes, as Unity builds them
// from the scene files, loads MainMenu and then plays the commands read from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
    const string Help = "commands: click <Method> | key Escape | slip <value> | trigger <Class> [tag] | hit <Class> [tag] | leave <Class> [tag] | wait <seconds> | show";
    const string Tracks = "trainingScene=Training,freeScene=Free,desertScene=Desert,forestScene=Forest,villageScene=Village,cityScene=City";
    static readonly List<MonoBehaviour> added = new List<MonoBehaviour>();

    public static void Main() {
        Scenes();
        Load("MainMenu");
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null) Command(line);
    }

    /// <summary>Gives the engine each scene's builder, with the values that the inspector holds.</summary>
    public static void Scenes() {
        Scene("MainMenu", () => {
            Hidden("queit");
            Add<MainMenuGm>("nextScene=Shop");
            Add<DoNotDestroyMe>("mainMenu=MainMenu,shopScene=Shop,envirmentScene=Environment,training=Training");
        });
        Scene("Shop", () => Add<ShopManager>("nextScene=Environment,previousScene=MainMenu,trainingSession=Training"));
        Scene("Environment", () => Add<LevelManager>("nextScene=Loading,preScn=Shop," + Tracks));
        Scene("Loading", () => Add<Loading>(Tracks));
        string[] tracks = { "Training", "Free", "Desert", "City", "MainMenu" };
        for (int level = 0; level < 4; level++) {
            string name = tracks[level], values = $"GameLevel={level},mainMenu=MainMenu,currentScene={name},nextScene={tracks[level + 1]}";
            Scene(name, () => {
                Hidden("LevelFailScrn", "LevelCompleteScrn", "PauseScrn");
                Stopped("myAnim");
                Add<GameManager>(values).DestroyEffect = Prefab("DestroyEffect");
                Add<CalculateSlip>("", typeof(Image));
                var effect = Prefab("effect");
                for (int i = 0; i < 25; i++) Add<CoinCollection>().effect = effect;
                Add<DamageManager>();
                Add<CurrentCashCalculator>("", typeof(Text));
                Add<CurrentDriftCal>("", typeof(Text));
                Add<OnStartText>();
                Add<RCC_UIController>();
                Add<SceneLoad>("currentScene=" + name);
                Add<SetFalseMe>();
                if (name != "Training") return;
                Add<TrainingManager>();
                Obj("accel", typeof(Animator));
                Stopped("leftBtn", "rightBtn");
                Add<CubeTrigger>();
                Add<CubeleftTurn>();
            });
        }
    }

    /// <summary>Loads a scene as the game does, and runs the frame that loads it.</summary>
    public static void Load(string scene) {
        SceneManager.LoadScene(scene, LoadSceneMode.Single);
        Engine.Frame();
    }

    /// <summary>Plays one command; every command but wait is followed by one frame.</summary>
    public static void Command(string line) {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string arg = words.ElementAtOrDefault(1), tag = words.ElementAtOrDefault(2) ?? "Untagged";
        try {
            switch (words.FirstOrDefault()) {
                case "click": Click(arg); break;
                case "key": Engine.Press(Enum.Parse<KeyCode>(arg)); break;
                case "slip": RCC_WheelCollider.wheelSlipAmountSideways = float.Parse(arg, CultureInfo.InvariantCulture); break;
                case "trigger": case "hit": case "leave": Touch(words[0], arg, tag); break;
                case "wait":
                    for (int i = (int)Math.Round(double.Parse(arg, CultureInfo.InvariantCulture) / Engine.FrameTime); i > 0; i--) Engine.Frame();
                    return;
                case "show": Show(); break;
                default: Console.WriteLine(Help); return;
            }
        } catch (Exception e) when (e is ArgumentException || e is FormatException || e is TypeLoadException) {
            Console.WriteLine(Help);
            return;
        }
        Engine.Frame();
    }

    /// <summary>A button press: the public method of that name on the first active behaviour that has it.</summary>
    static void Click(string method) {
        var behaviour = Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>())
            .FirstOrDefault(b => b.enabled && b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null);
        if (behaviour == null) Console.WriteLine("no button " + method + " in this scene");
        else Engine.Call(behaviour, method);
    }

    /// <summary>Sends a physics message to the first active object with that component, from an
    /// object outside the scene that carries the tag.</summary>
    static void Touch(string verb, string type, string tag) {
        var component = typeof(GameManager).Assembly.GetType(type, true);
        var other = new GameObject(tag) { tag = tag };
        Engine.Objects.Remove(other);
        object with = verb == "trigger" ? other.AddComponent(typeof(Collider)) : new Collision { gameObject = other };
        string message = verb == "trigger" ? "OnTriggerEnter" : verb == "hit" ? "OnCollisionEnter" : "OnCollisionExit";
        Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.GetComponent(component) != null)?.SendMessage(message, with);
    }

    static void Show() {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (var o in Engine.Objects) {
            var line = "  " + o.name + (o.activeInHierarchy ? "" : " (hidden)");
            if (o.GetComponent<Text>() is Text text) line += $" text \"{text.text}\"";
            if (o.GetComponent<Image>() is Image image) line += " fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
            if (o.GetComponent<Animator>() is Animator animator)
                line += " animator " + (animator.enabled ? "on" : "off") + string.Concat(animator.integers.Select(p => $" {p.Key}={p.Value}"));
            Console.WriteLine(line);
        }
        Console.WriteLine("prefs " + string.Join(" ", Engine.Prefs.Select(p => p.Key + "=" + p.Value)));
    }

    static void Scene(string name, Action build) => Engine.Scenes[name] = () => { build(); Fill(); };

    /// <summary>A new object with these components; returns the last one.</summary>
    static Component Obj(string name, params Type[] types) {
        var go = new GameObject(name);
        Component last = go.transform;
        foreach (var type in types) {
            last = go.AddComponent(type);
            if (last is MonoBehaviour behaviour) added.Add(behaviour);
        }
        return last;
    }

    /// <summary>An object of the behaviour's name, with the inspector's values ("field=value,...").</summary>
    static T Add<T>(string values = "", Type with = null) where T : MonoBehaviour {
        var behaviour = Obj(typeof(T).Name, typeof(T)).gameObject.GetComponent<T>();
        if (with != null) behaviour.gameObject.AddComponent(with);
        foreach (var pair in values.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('='))) {
            var field = typeof(T).GetField(pair[0]);
            field.SetValue(behaviour, Convert.ChangeType(pair[1], field.FieldType));
        }
        return behaviour;
    }

    /// <summary>Screens that the scene holds hidden until the scripts show them.</summary>
    static void Hidden(params string[] names) {
        foreach (var name in names) Obj(name).gameObject.SetActive(false);
    }

    /// <summary>Animators that the scene holds disabled, as the scripts enable them to start.</summary>
    static void Stopped(params string[] names) {
        foreach (var name in names) ((Behaviour)Obj(name, typeof(Animator))).enabled = false;
    }

    /// <summary>An effect that stays out of the scene until it is instantiated, as a prefab does.</summary>
    static GameObject Prefab(string name) {
        var go = Obj(name, typeof(DestroyMe)).gameObject;
        Engine.Objects.Remove(go);
        return go;
    }

    /// <summary>Fills the public fields that the inspector would: the object of the field's name (made
    /// when the scene has none), the scene's behaviours, the behaviour's own AudioSource, and clips.</summary>
    static void Fill() {
        foreach (var behaviour in added.ToList())
            foreach (var field in behaviour.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(behaviour) == null)) {
                var type = field.FieldType;
                var named = Engine.Objects.FirstOrDefault(o => o.name == field.Name);
                object value =
                    type == typeof(AudioClip) ? new AudioClip { name = field.Name } :
                    type == typeof(AudioSource) ? behaviour.GetComponent<AudioSource>() ?? behaviour.gameObject.AddComponent(type) :
                    typeof(MonoBehaviour).IsAssignableFrom(type) ? added.FirstOrDefault(type.IsInstanceOfType) :
                    type == typeof(GameObject) ? named ?? Obj(field.Name).gameObject :
                    typeof(Component).IsAssignableFrom(type) ? (named ?? Obj(field.Name, type).gameObject).GetComponent(type) : null;
                if (value != null) field.SetValue(behaviour, value);
            }
        added.Clear();
    }
}
