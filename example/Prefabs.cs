// The board's prefabs and the stage object, built the same way for the Main and the Editor scenes.
using UnityEngine;

namespace Example
{
    /// <summary>The prefabs a scene's scripts instantiate (assets: not in the scene, no lifecycle).</summary>
    public class BoardPrefabs
    {
        public GameObject EV_Ins;
        public GameObject Element_Ins;
        public GameObject ElementLink_Ins;
        public GameObject FLY_Ins;
    }

    public static class Prefabs
    {
        /// <summary>
        /// Four harmony palettes (skins 1..4). Index 7 is the camera background; the others colour
        /// the equations by ID and parent ID, so there are more than the seven a board needs for
        /// the editor's larger maps.
        /// </summary>
        public static Color[] Palette(int skin)
        {
            float[][] rgb;
            switch (skin)
            {
                case 1:
                    rgb = new[]
                    {
                        new[] { 0.95f, 0.55f, 0.45f }, new[] { 0.98f, 0.75f, 0.35f }, new[] { 0.55f, 0.80f, 0.55f }, new[] { 0.40f, 0.70f, 0.85f },
                        new[] { 0.70f, 0.55f, 0.85f }, new[] { 0.95f, 0.60f, 0.75f }, new[] { 0.45f, 0.80f, 0.75f }, new[] { 0.96f, 0.95f, 0.91f },
                        new[] { 0.80f, 0.65f, 0.45f }, new[] { 0.60f, 0.60f, 0.90f }, new[] { 0.85f, 0.45f, 0.55f }, new[] { 0.50f, 0.75f, 0.40f },
                    };
                    break;
                case 2:
                    rgb = new[]
                    {
                        new[] { 0.35f, 0.55f, 0.75f }, new[] { 0.45f, 0.70f, 0.65f }, new[] { 0.85f, 0.65f, 0.30f }, new[] { 0.75f, 0.40f, 0.40f },
                        new[] { 0.55f, 0.45f, 0.70f }, new[] { 0.40f, 0.65f, 0.45f }, new[] { 0.80f, 0.50f, 0.65f }, new[] { 0.20f, 0.24f, 0.32f },
                        new[] { 0.65f, 0.70f, 0.35f }, new[] { 0.30f, 0.60f, 0.80f }, new[] { 0.90f, 0.55f, 0.35f }, new[] { 0.60f, 0.50f, 0.80f },
                    };
                    break;
                case 3:
                    rgb = new[]
                    {
                        new[] { 0.55f, 0.75f, 0.45f }, new[] { 0.40f, 0.65f, 0.50f }, new[] { 0.75f, 0.80f, 0.40f }, new[] { 0.95f, 0.70f, 0.55f },
                        new[] { 0.85f, 0.55f, 0.60f }, new[] { 0.50f, 0.70f, 0.75f }, new[] { 0.70f, 0.60f, 0.45f }, new[] { 0.93f, 0.96f, 0.90f },
                        new[] { 0.45f, 0.55f, 0.40f }, new[] { 0.90f, 0.80f, 0.50f }, new[] { 0.60f, 0.80f, 0.70f }, new[] { 0.80f, 0.45f, 0.50f },
                    };
                    break;
                default:
                    rgb = new[]
                    {
                        new[] { 0.85f, 0.35f, 0.45f }, new[] { 0.95f, 0.55f, 0.60f }, new[] { 0.75f, 0.30f, 0.35f }, new[] { 0.98f, 0.70f, 0.70f },
                        new[] { 0.65f, 0.45f, 0.60f }, new[] { 0.90f, 0.60f, 0.45f }, new[] { 0.55f, 0.70f, 0.50f }, new[] { 0.99f, 0.94f, 0.94f },
                        new[] { 0.80f, 0.50f, 0.70f }, new[] { 0.70f, 0.35f, 0.50f }, new[] { 0.95f, 0.75f, 0.55f }, new[] { 0.60f, 0.55f, 0.75f },
                    };
                    break;
            }
            Color[] colors = new Color[rgb.Length];
            for (int i = 0; i < rgb.Length; i++)
            {
                colors[i] = new Color(rgb[i][0], rgb[i][1], rgb[i][2], 1f);
            }
            return colors;
        }

        /// <summary>
        /// EV_Stage: the board's stage (StageSet) and its grid (GizmosStage): 9 x 13 cells of 0.8,
        /// whose centre (3.5, 6.25) is the world origin.
        /// </summary>
        public static GameObject Stage()
        {
            GameObject stage = B.Node("EV_Stage", (Transform)null, 0, 0, 0);
            GizmosStage gizmos = stage.AddComponent<GizmosStage>();
            gizmos.dx = 7.2f;
            gizmos.dy = 10.4f;
            gizmos.ox = -2.8f;
            gizmos.oy = -5f;
            gizmos.gap = 0.8f;
            gizmos.isDraw = true;

            StageSet set = stage.AddComponent<StageSet>();
            set.Gizmos = gizmos;
            set.tsp = Art.Sprite("tsp");
            set.HarmonyColor_1 = Palette(1);
            set.HarmonyColor_2 = Palette(2);
            set.HarmonyColor_3 = Palette(3);
            set.HarmonyColor_4 = Palette(4);
            return stage;
        }

        /// <summary>A NumberLayout on the object, with its one-digit and two-digit renderers as children.</summary>
        static NumberLayout Numbers(GameObject go, string set, float z)
        {
            NumberLayout nl = go.AddComponent<NumberLayout>();
            nl.num01 = Art.Digits(set + "_1");
            nl.num11 = Art.Digits(set + "_2");
            nl.n01_Sp = B.Spr("n01_Sp", go, 0, 0, z);
            nl.n01_Sp.sprite = nl.num01[0];
            nl.n02_Sp1 = B.Spr("n02_Sp1", go, -0.14f, 0, z);
            nl.n02_Sp1.sprite = nl.num11[0];
            nl.n02_Sp2 = B.Spr("n02_Sp2", go, 0.14f, 0, z);
            nl.n02_Sp2.sprite = nl.num11[0];
            nl.n02_Sp1.gameObject.SetActive(false);
            nl.n02_Sp2.gameObject.SetActive(false);
            return nl;
        }

        public static BoardPrefabs Board()
        {
            BoardPrefabs p = new BoardPrefabs();

            // A link cell between two tiles of an equation.
            p.ElementLink_Ins = Engine.Prefab("ElementLink_Ins");
            p.ElementLink_Ins.AddComponent<SpriteRenderer>().sprite = Art.Sprite("link_0");

            // A number tile: tapped through Main's raycast, so it has a collider of about one cell.
            p.Element_Ins = Engine.Prefab("Element_Ins");
            p.Element_Ins.AddComponent<SpriteRenderer>().sprite = Art.Sprite("tile");
            BoxCollider box = p.Element_Ins.AddComponent<BoxCollider>();
            box.size = new Vector3(0.8f, 0.8f, 0.2f);
            Numbers(p.Element_Ins, "tile", -0.1f);
            B.Spr("MessupTip", p.Element_Ins, 0, 0, 0.1f, "messup_tip").gameObject.SetActive(false);
            B.Spr("StatusCircle", p.Element_Ins, 0, 0, 0.05f, "status_circle").gameObject.SetActive(false);

            // The hint petal.
            p.FLY_Ins = Engine.Prefab("FLY_Ins");
            p.FLY_Ins.AddComponent<SpriteRenderer>().sprite = Art.Sprite("fly_petal");
            p.FLY_Ins.AddComponent<Fly>();

            // An equation: its total badge (ValueSp), the twig and dot that join it to its tiles.
            p.EV_Ins = Engine.Prefab("EV_Ins");
            EqualVisual ev = p.EV_Ins.AddComponent<EqualVisual>();
            GameObject valueSp = B.Node("ValueSp", p.EV_Ins, 0, 0, 3);
            GameObject bg = B.Spr("BG", valueSp, 0, 0, 0.2f, "value_bg").gameObject;
            bg.AddComponent<Windmill>();
            B.Spr("circle", bg, 0, 0, 0.1f, "value_circle");
            B.Spr("windmill", bg, 0, 0, 0.1f, "windmill").gameObject.SetActive(false);
            B.Spr("Circle", valueSp, 0, 0, 0.1f, "value_ring");
            Numbers(valueSp, "value", -0.1f);
            B.Spr("twig", p.EV_Ins, 0, 0, 5, "twig");
            B.Spr("dot", p.EV_Ins, 0, 0, 5, "dot");

            ev.Value_Ins = valueSp;
            ev.Element_Ins = p.Element_Ins;
            ev.ElementLink_Ins = p.ElementLink_Ins;
            ev.BGSp = Art.Sprite("node_bg");
            ev.LikeSp = Art.Sprite("like");
            ev.Windmill_Sp = Art.Sprite("windmill");
            ev.Windmill_point_Sp = Art.Sprite("windmill_point");
            ev.FlowerSp = Art.Sprite("flower");
            ev.CircleSp = Art.Sprite("value_circle");
            ev.Flower_point_Sp = Art.Sprite("flower_point");
            ev.RoseSp = Art.Sprite("rose");
            ev.Rose_point_Sp = Art.Sprite("rose_point");
            ev.link_0_BG = Art.Sprite("link_0");
            ev.link_1_BG = Art.Sprite("link_1");
            ev.link_2_BG = Art.Sprite("link_2");
            ev.Color = Palette(1);
            ev.gap = 1.6f;
            return p;
        }

        /// <summary>The "Script" object's board part: Main and EquationManager, wired to the stage and prefabs.</summary>
        public static Main Script(GameObject script, GameObject stage, BoardPrefabs p)
        {
            Main main = script.AddComponent<Main>();
            EquationManager em = script.AddComponent<EquationManager>();
            main.EM = em;
            main.EV_Ins = p.EV_Ins;
            main.EV_Stage = stage;
            main.FLY_Ins = p.FLY_Ins;
            return main;
        }
    }
}
