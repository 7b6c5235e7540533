// The Editor scene (build index 3), built in code: the level editor (EditorMain) over the same stage and prefabs as the Main scene.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Layout: the camera looks at the board's grid from (0,0,-10); the editor's dots (made by
    /// EditorMain from the "Dot" template, named "x:y") lie on the grid cells; the editor's UI
    /// (name and level fields, the map list, the buttons and the placement panel) is on a
    /// world-space canvas above and below the grid. The Script and EV_Stage objects come before
    /// the Editor object, whose Start lays out a map on them.
    /// </summary>
    public static class EditorScene
    {
        public static void Build()
        {
            B.Camera(0, 0);
            GameObject stage = Prefabs.Stage();
            BoardPrefabs prefabs = Prefabs.Board();

            // Main reads the saved maps at Start; its Update stays idle while "Editor" exists.
            GameObject script = B.Node("Script", (Transform)null);
            Prefabs.Script(script, stage, prefabs);

            GameObject canvas = B.Canvas();
            InputField nameIF = Field(canvas, "NameIF", -200, 620, "New");
            InputField levelIF = Field(canvas, "LevelIF", 60, 620, "");
            Dropdown maps = B.Img("DataDD", canvas, 260, 620, "dropdown").gameObject.AddComponent<Dropdown>();

            Image panel = B.Img("panel", canvas, 0, 0, "panel");
            Dropdown length = Drop(panel.gameObject, "LengthDD", -120, 60, "2", "3", "4");
            Dropdown direction = Drop(panel.gameObject, "DirectionDD", 120, 60, "Left", "Right", "Up", "Down");
            B.Btn("OKBtn", panel.gameObject, -100, -80, "btn_ok");
            B.Btn("CancelBtn", panel.gameObject, 100, -80, "btn_cancel");
            panel.gameObject.SetActive(false);

            // the editor's buttons (EditorMain.AddMap, ChangeName, DeleteMap, SaveEditorData, ShowEditorData)
            string[] buttons = { "AddMapBtn", "ChangeNameBtn", "DeleteMapBtn", "SaveBtn", "ShowBtn" };
            for (int i = 0; i < buttons.Length; i++)
            {
                B.Btn(buttons[i], canvas, -300 + i * 150, -620, "btn_editor");
            }

            GameObject editorGo = B.Node("Editor", (Transform)null);
            EditorMain editor = editorGo.AddComponent<EditorMain>();
            editor.nameIF = nameIF;
            editor.levelIF = levelIF;
            editor.dataDropDown = maps;
            editor.panel = panel;
            editor.EV_Ins = prefabs.EV_Ins;

            // The dot template: EditorMain copies it onto every grid cell, then destroys it.
            SpriteRenderer dot = B.Spr("Dot", editorGo, 0, 0, 80, "grid_dot");
            dot.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.2f);
            editor.Dot = dot.gameObject;

            // choosing a map in the list shows it (the dropdown's value-changed event)
            maps.onValueChanged.AddListener(i => editor.ShowEditorData());
        }

        static InputField Field(GameObject canvas, string name, float x, float y, string text)
        {
            GameObject go = B.Img(name, canvas, x, y, "input").gameObject;
            InputField f = go.AddComponent<InputField>();
            f.text = text;
            return f;
        }

        static Dropdown Drop(GameObject parent, string name, float x, float y, params string[] options)
        {
            Dropdown d = B.Img(name, parent, x, y, "dropdown").gameObject.AddComponent<Dropdown>();
            d.AddOptions(new List<string>(options));
            return d;
        }
    }
}
