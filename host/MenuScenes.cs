// The scenes before the game: StartAnimation, CantConnectScreen, StartScreen and ChooseAClass, built as the
// Unity scenes hold them, with their buttons and input field wired to the scripts' UI events.
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static Host.SceneKit;

namespace Host
{
    public static class MenuScenes
    {
        /// <summary>The update server's base address (the stand-in in stubs/updates); UPDATE_SERVER sets it.</summary>
        public static string UpdateServer = "http://127.0.0.1:8931/";

        public static void Register()
        {
            Engine.Scenes["StartAnimation"] = StartAnimation;
            Engine.Scenes["CantConnectScreen"] = CantConnect;
            Engine.Scenes["StartScreen"] = StartScreen;
            Engine.Scenes["ChooseAClass"] = ChooseAClass;
        }

        private static Transform Canvas()
        {
            var camera = Obj("Main Camera", null, typeof(Camera));
            camera.tag = "MainCamera";
            return Obj("Canvas", null, typeof(Canvas)).transform;
        }

        private static void StartAnimation()
        {
            Canvas();
            var go = Obj("BeforeGameStart", null, typeof(AudioSource));
            var script = go.AddComponent<BeforeGameStart>();
            Set(script, "Wed", Blank<AudioClip>("Wed"));
            Set(script, "updateServer", UpdateServer);
        }

        private static void CantConnect()
        {
            var canvas = Canvas();
            var script = Obj("CantConnectScreen", canvas).AddComponent<CantConnectScreen>();
            Set(script, "retryingText", Text("RetryingText", canvas, "Retrying...").transform);
            Set(script, "CantConnectText", Text("CantConnectText", canvas, "Can't connect to the server").transform);
            Set(script, "RetryButton", Button("RetryButton", canvas, "Retry", script.checkIfOnline).transform);
            Set(script, "updateServer", UpdateServer);
        }

        private static void StartScreen()
        {
            var canvas = Canvas();
            var go = Obj("StartScreen", canvas, typeof(AudioSource), typeof(Animator));
            var script = go.AddComponent<StartScreenScript>();
            var start = Button("StartButton", canvas, "Start", script.StartGame);
            var nameInput = Obj("NameInput", canvas, typeof(Animator)).AddComponent<NameInputManager>();
            var field = Obj("NameField", nameInput.transform, typeof(Image)).AddComponent<TMP_InputField>();
            field.onEndEdit.AddListener(nameInput.SetName);
            Set(nameInput, "anim", nameInput.GetComponent<Animator>());
            Set(nameInput, "ErrorName", Text("ErrorName", nameInput.transform, "Name: 3 to 10 letters, no spaces").gameObject);
            Text("VersionText", canvas, "").gameObject.AddComponent<versionsReader>();
            Set(script, "aSource", go.GetComponent<AudioSource>());
            Set(script, "clip", Blank<AudioClip>("clip"));
            Set(script, "but", start);
            Set(script, "img", start.image);
            Set(script, "NameInputManager", nameInput);
            Set(script, "anim", go.GetComponent<Animator>());
        }

        private static void ChooseAClass()
        {
            var canvas = Canvas();
            var go = Obj("ClassSelect", canvas, typeof(Animator), typeof(AudioSource));
            var script = go.AddComponent<ClassSelectManager>();
            var sure = Obj("Sure", canvas);
            Text("Question", sure.transform, "Are you sure?");
            Button("LockIt", sure.transform, "Yes", script.LockIt);
            Button("Regret", sure.transform, "No", script.Regret);
            sure.SetActive(false);
            Set(script, "TankChar", Button("TankChar", canvas, "Tank", script.firstChar).transform);
            Set(script, "WarriorChar", Button("WarriorChar", canvas, "Warrior", script.secondChar).transform);
            Set(script, "SureTransform", sure.transform);
            Set(script, "aSource", go.GetComponent<AudioSource>());
            Set(script, "clip", Blank<AudioClip>("clip"));
        }
    }
}
