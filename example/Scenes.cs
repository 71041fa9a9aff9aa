// The start (it does Unity's part): builds the game's three scenes from the classes of src/, as Unity would load them from scene files.
using System.Collections.Generic;
using Assets.Scripts.Behaviours.Application;
using Assets.Scripts.Behaviours.Audio;
using Assets.Scripts.Behaviours.Character;
using Assets.Scripts.Behaviours.Player;
using Assets.Scripts.Behaviours.Spells.SpellBuilding;
using Assets.Scripts.Behaviours.UI;
using Assets.Scripts.Behaviours.UI.Actions;
using Assets.Scripts.Behaviours.UI.Framework;
using Assets.Scripts.Behaviours.UI.Menus;
using Assets.Scripts.Behaviours.Utilities;
using Assets.Scripts.Other.UI;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The scenes by build index: 0 main menu, 1 spell building, 2 the game. Like a scene file,
    /// each builder makes its objects inactive, sets their components' fields, and only then
    /// activates them, so Awake and Start see the values set.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Must equal the number of builders Register binds (indices 0 to 2). Program uses it to
        /// bound the scene command.
        /// </summary>
        public const int Count = 3;

        /// <summary>The objects of the scene being built, activated together at the end.</summary>
        static readonly List<GameObject> building = new List<GameObject>();

        /// <summary>
        /// Hands over each builder without running it; loading index n later runs the builder bound
        /// to n.
        /// </summary>
        public static void Register()
        {
            EngineLoop.RegisterScene(0, MainMenu);
            EngineLoop.RegisterScene(1, SpellBuilding);
            EngineLoop.RegisterScene(2, Game);
        }

        static void MainMenu()
        {
            Camera cam = Obj("Main Camera", null, new Vector3(0, 0, -10)).AddComponent<Camera>();
            cam.orthographic = true;
            // An orthographic size of 5 makes the view 10 world units tall, centred on the camera
            // at the origin's x and y.
            cam.orthographicSize = 5;

            GameObject background = Obj("Background", null, Vector3.zero);
            // Turned a quarter round, as Background and EffectsCam expect: local y spans the screen's width, x its height.
            background.transform.rotation = Quaternion.Euler(0, 0, 90);
            background.AddComponent<MeshRenderer>().material.mainTexture = Placeholder("Background", 1024, 512);
            // Background and EffectsCam get their references before Activate, so both see them
            // from their first Awake or Start.
            background.AddComponent<Background>().cam = cam;

            Camera effects = Obj("Effects Camera", null, new Vector3(0, 0, -10)).AddComponent<Camera>();
            effects.orthographic = true;
            effects.orthographicSize = 5;
            effects.gameObject.AddComponent<EffectsCam>().background = background.transform;

            // The panel is centred on the screen's centre with no offset, at size (0.5, 0.9) in
            // GUITransform's units.
            var panel = Gui<Panel>("Panel", Anchor.CENTRE, Anchor.CENTRE, 0, 0, 0.5f, 0.9f);
            panel.background = Placeholder("Panel Background", 64, 64);
            panel.edge = Placeholder("Panel Edge", 16, 8);
            panel.corner = Placeholder("Panel Corner", 8, 8);
            panel.inset = 2;
            panel.depth = 1;

            var title = Gui<Text>("Title", Anchor.NORTH, Anchor.NORTH, 0, 0.01f, 0.4f, 0.06f);
            title.text = "Spell Game";
            title.fontSizeRatio = 0.8f;
            title.textColor = Color.white;

            var image = Gui<Image>("Image", Anchor.NORTH_WEST, Anchor.NORTH_WEST, 0.02f, 0.02f, 0.1f, 0.1f);
            image.image = Resources.Load<Texture2D>("Spells/Projectile/Icon");
            image.tint = Color.white;

            var rectangle = Gui<Rectangle>("Rectangle", Anchor.NORTH_EAST, Anchor.NORTH_EAST, -0.02f, 0.02f, 0.1f, 0.1f);
            rectangle.texture = Resources.Load<Texture2D>("Spells/Beam/Icon");

            // Shown by the GameObjectActivity button; like an object saved inactive, it stays so.
            var credits = Gui<Text>("Credits Text", Anchor.SOUTH, Anchor.SOUTH, 0, -0.01f, 0.4f, 0.05f);
            credits.text = "Made with a stand-in engine";
            credits.textColor = Color.white;
            // Dropped from the list, so Activate never switches it on and it stays inactive, as
            // Obj left it, until GameObjectActivity activates it.
            building.Remove(credits.gameObject);

            // A column of buttons, 0.08 of the screen apart, from 0.1 down.
            int row = 0;
            MenuButton<ChangeScene>("Build Spells", row++).sceneIndex = 1;
            MenuButton<ChangeScene>("Play", row++).sceneIndex = 2;

            var message = MenuButton<DisplayMessage>("Message", row++);
            message.message = "Hello from the menu";
            message.displayTime = 1;
            // A fixed rect in pixels rather than GUITransform units, set straight on the action.
            message.rect = new Rect(300, 520, 200, 30);
            message.skin = new GUISkin();

            var activity = MenuButton<GameObjectActivity>("Credits", row++);
            activity.activate = new[] { credits.gameObject };
            // Clicking Credits shows the credits text and hides the top-right rectangle.
            activity.deactivate = new[] { rectangle.gameObject };

            MenuButton<OpenURL>("Website", row++).URL = "http://example.com/";
            var later = MenuButton<OpenURL>("Website On Exit", row++);
            later.URL = "http://example.com/goodbye";
            later.waitForExit = true;

            var sound = MenuButton<PlayAudio>("Sound", row++);
            sound.clip = Resources.Load<AudioClip>("Audio/Click");
            // The source lives on the button's own object; PlayAudio plays the clip through it.
            sound.audioSource = sound.gameObject.AddComponent<AudioSource>();

            // Hovering plays a sound; leaving shows a message.
            var hover = MenuButton<PlayAudio>("Hover Me", row++);
            hover.bEvent = ButtonEvent.MOUSE_ENTER;
            hover.clip = Resources.Load<AudioClip>("Audio/Click");
            hover.audioSource = hover.gameObject.AddComponent<AudioSource>();
            // Added straight onto the hover button's object rather than through Gui, so it shares
            // that one Button and its place instead of making a second button.
            var left = hover.gameObject.AddComponent<DisplayMessage>();
            left.bEvent = ButtonEvent.MOUSE_EXIT;
            left.message = "The mouse left";
            left.displayTime = 1;
            left.rect = new Rect(300, 550, 200, 30);
            left.skin = new GUISkin();

            // Exit lands on row 8, at y = 0.1 + 8 × 0.08 = 0.74.
            MenuButton<Exit>("Exit", row++);

            // Only now do the scene's objects wake, with every field above already set.
            Activate();
        }

        static void SpellBuilding()
        {
            Obj("Main Camera", null, new Vector3(0, 0, -10)).AddComponent<Camera>();

            // The three lists sit side by side: offset +0.02 for the west one, 0 for the centred
            // one and -0.02 for the east one.
            ItemList elements = List("Elements", Anchor.NORTH_WEST, 0.02f);
            ItemList build = List("Build", Anchor.NORTH, 0);
            ItemList spells = List("Spells", Anchor.NORTH_EAST, -0.02f);

            // The lists start at y 0.08 and are 0.6 tall, reaching 0.68, so the button rows at
            // 0.72, 0.8 and 0.88 sit below them.
            var add = Gui<ItemListMover>("Add", Anchor.NORTH_WEST, Anchor.NORTH_WEST, 0.02f, 0.72f, 0.3f, 0.06f);
            add.from = elements;
            add.to = build;
            // Add moves items from elements to build; Remove, below, moves them back with
            // shouldRemove.
            add.shouldAdd = true;
            ButtonText(add, "Add >");

            var remove = Gui<ItemListMover>("Remove", Anchor.NORTH, Anchor.NORTH, 0, 0.72f, 0.3f, 0.06f);
            remove.from = build;
            remove.to = elements;
            remove.shouldRemove = true;
            ButtonText(remove, "< Remove");

            var make = Gui<Subject>("Make Spell", Anchor.NORTH_EAST, Anchor.NORTH_EAST, -0.02f, 0.72f, 0.3f, 0.06f);
            make.bEvent = ButtonEvent.MOUSE_CLICK;
            ButtonText(make, "Make Spell");

            var edit = Gui<Subject>("Edit Spell", Anchor.NORTH_EAST, Anchor.NORTH_EAST, -0.02f, 0.8f, 0.3f, 0.06f);
            edit.bEvent = ButtonEvent.MOUSE_CLICK;
            ButtonText(edit, "Edit Spell");

            var play = Gui<ChangeScene>("Play", Anchor.NORTH_WEST, Anchor.NORTH_WEST, 0.02f, 0.88f, 0.3f, 0.06f);
            play.sceneIndex = 2;
            ButtonText(play, "Play");

            var menu = Gui<ChangeScene>("Menu", Anchor.NORTH, Anchor.NORTH, 0, 0.88f, 0.3f, 0.06f);
            menu.sceneIndex = 0;
            ButtonText(menu, "Menu");

            var manager = Obj("Spell Build Manager", null, Vector3.zero).AddComponent<SpellBuildManager>();
            manager.elementPanel = elements;
            manager.buildPanel = build;
            manager.spellPanel = spells;
            // The manager is given the Button components that ButtonText labelled on the make and
            // edit objects.
            manager.makeSpellButton = make.GetComponent<Button>();
            manager.editSpellButton = edit.GetComponent<Button>();
            // Five slots, matching the number keys 1 to 5 that PlayerSpellCaster reads.
            manager.spellSlots = 5;

            Activate();
        }

        static void Game()
        {
            // First, so the spells' objects have their parent.
            Obj("GlobalParent", null, Vector3.zero).AddComponent<GlobalParent>();
            Obj("Debug Catcher", null, Vector3.zero).AddComponent<UnityDebugCatcher>();
            Obj("Pause On Key", null, Vector3.zero).AddComponent<PauseOnKey>().key = KeyCode.P;

            GameObject cameraObject = Obj("Main Camera", null, new Vector3(0, 20, -15));
            // Placed 20 up and 15 back, then tilted 50 degrees about x, so it looks down over the
            // player.
            cameraObject.transform.rotation = Quaternion.Euler(50, 0, 0);
            cameraObject.AddComponent<Camera>();

            // Ground 40 x 40 with its top at y = 0, walls around it and a target ahead of the player.
            GameObject ground = Block("Ground", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40));
            // One cube mesh is shared by the ground's renderer and its MeshCollider. The walls and
            // the target get only the BoxCollider from Block.
            Mesh cube = Mesh.CreateCube();
            ground.AddComponent<MeshFilter>().sharedMesh = cube;
            ground.AddComponent<MeshRenderer>();
            ground.AddComponent<MeshCollider>().sharedMesh = cube;
            // Centred at 20.5 and 1 thick, each wall spans 20 to 21, just outside the ground's
            // edge at 20. A length of 42 covers the corners, and a height of 3 centred at 1.5
            // spans 0 to 3.
            Block("Wall North", new Vector3(0, 1.5f, 20.5f), new Vector3(42, 3, 1));
            Block("Wall South", new Vector3(0, 1.5f, -20.5f), new Vector3(42, 3, 1));
            Block("Wall East", new Vector3(20.5f, 1.5f, 0), new Vector3(1, 3, 40));
            Block("Wall West", new Vector3(-20.5f, 1.5f, 0), new Vector3(1, 3, 40));
            // Something to hit within the beam's reach, between the player and the crosshair.
            Block("Target", new Vector3(0, 1.5f, 10), new Vector3(4, 3, 1));

            // A bare marker at z 15. Locomotion and the caster both take their direction from it,
            // and the target at z 10 lies on that line.
            GameObject crosshair = Obj("Crosshair", null, new Vector3(0, 1, 15));

            GameObject player = Obj("Player", null, new Vector3(0, 1, 0));
            var controller = player.AddComponent<CharacterController>();
            // The player's centre is at y 1, so with a height of 2 the controller reaches from the
            // ground top at 0 up to 2.
            controller.height = 2;
            controller.radius = 0.5f;
            player.AddComponent<PhysicalEffects>();

            var steps = player.AddComponent<RandomAudioClipPlayer>();
            steps.clips = new[] { Resources.Load<AudioClip>("Audio/Step1"), Resources.Load<AudioClip>("Audio/Step2") };
            // RandomAudioClipPlayer copies this volume into its AudioSource every frame, so the
            // steps start silent until something raises it.
            steps.volume = 0;

            player.AddComponent<PlayerLocomotion>().directionObject = crosshair;

            var dodge = player.AddComponent<PlayerDodge>();
            // Per-second speeds by seconds into the dodge: forward for 0.4 s, up then down.
            dodge.distanceCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.4f, 1), new Keyframe(0.6f, 0));
            dodge.heightCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.3f, 0), new Keyframe(0.6f, -1));
            dodge.jumpAudio = Resources.Load<AudioClip>("Audio/Jump");
            dodge.landAudio = Resources.Load<AudioClip>("Audio/Land");

            var caster = player.AddComponent<PlayerSpellCaster>();
            caster.directionObject = crosshair;
            // Converted to a LayerMask with only bit 0 set, so spells hit layer 0, the layer every
            // object built here keeps.
            caster.layerMask = 1;

            // A child at local (0, -1, 0), which is at the player's feet given the player's y of
            // 1.
            GameObject dust = Obj("Dust", player.transform, new Vector3(0, -1, 0));
            dust.AddComponent<ParticleSystem>();
            dust.AddComponent<DustControl>();

            Activate();
        }

        /// <summary>A new inactive object at a local position (activated at the end of the scene's build).</summary>
        static GameObject Obj(string name, Transform parent, Vector3 localPosition)
        {
            var go = new GameObject(name);
            // Made inactive first, so none of the components callers add afterwards runs Awake or
            // Start until Activate.
            go.SetActive(false);
            // The parent is set before localPosition, so the position is taken relative to the
            // parent, or to the world when the parent is null.
            go.transform.parent = parent;
            go.transform.localPosition = localPosition;
            // Recorded for Activate; a builder can remove an object from the list to keep it
            // inactive.
            building.Add(go);
            return go;
        }

        static GameObject Block(string name, Vector3 position, Vector3 size)
        {
            GameObject go = Obj(name, null, position);
            // The scale is the block's size in world units, and the BoxCollider added next is
            // scaled with it.
            go.transform.localScale = size;
            go.AddComponent<BoxCollider>();
            return go;
        }

        /// <summary>An object with the GUI component T (its GUITransform comes with it) placed on the screen.</summary>
        static T Gui<T>(string name, Anchor anchor, Anchor pivot, float x, float y, float width, float height) where T : MonoBehaviour
        {
            T component = Obj(name, null, Vector3.zero).AddComponent<T>();
            GUITransform place = component.GetComponent<GUITransform>();
            place.anchor = anchor;
            place.pivot = pivot;
            place.offset = new Vector2(x, y);
            place.size = new Vector2(width, height);
            // Takes the component itself when T is a GUIObject, and otherwise looks one up on the
            // object; either way it gets a fresh skin.
            GUIObject gui = component as GUIObject ?? component.GetComponent<GUIObject>();
            gui.skin = new GUISkin();
            return component;
        }

        static void ButtonText(Component action, string text)
        {
            // The action and its Button sit on the same object, so the label goes on that Button.
            var button = action.GetComponent<Button>();
            button.text = text;
            button.fontSizeRatio = 0.5f;
        }

        static T MenuButton<T>(string text, int row) where T : ButtonAction
        {
            // Row r is placed at y = 0.1 + r × 0.08, e.g. row 2 at 0.26.
            T action = Gui<T>(text, Anchor.NORTH, Anchor.NORTH, 0, 0.1f + row * 0.08f, 0.3f, 0.06f);
            ButtonText(action, text);
            return action;
        }

        static ItemList List(string name, Anchor anchor, float x)
        {
            // The anchor also serves as the pivot, so each list is placed from its own matching
            // edge.
            var list = Gui<ItemList>(name, anchor, anchor, x, 0.08f, 0.3f, 0.6f);
            list.highlight = Placeholder("Highlight", 16, 16);
            list.clickAudio = Resources.Load<AudioClip>("Audio/Click");
            return list;
        }

        /// <summary>A blank texture standing for an art asset the Resources folder does not hold.</summary>
        static Texture2D Placeholder(string name, int width, int height)
        {
            var texture = new Texture2D(width, height);
            texture.name = name;
            return texture;
        }

        /// <summary>Activates the built objects in the order made, as a loaded scene wakes.</summary>
        static void Activate()
        {
            foreach (GameObject go in building)
            {
                // Objects wake in creation order, so in the game scene GlobalParent is active
                // before anything made after it.
                go.SetActive(true);
            }
            // Cleared so the next scene builds from an empty list.
            building.Clear();
        }
    }
}
