/*
 * Builds each scene the host can load, entirely in code. Register pairs every scene name and index
 * with a builder method. A builder creates objects, adds components and fills their fields, wires
 * button listeners to component methods, and hands reusable objects to Host.Template so the game
 * can spawn them. Small helpers keep the shapes uniform: Ui gives an object a RectTransform and an
 * anchored position, and Btn gives a button a blank image named after it. Object names and tags
 * matter here, because Program's click command finds buttons by name and its field printout reads
 * tags.
 */
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The four scenes the engine would load (Home 0, Level 1, GamePlay1 2, Popup1 3), built in code:
/// their objects, components, references, tags, wired buttons and prefabs, and Samples (4), the
/// components no game scene uses. Art is blank.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each scene name goes with its index and its builder. Program loads Home unless its first
    /// argument names another scene, and its show command prints transform and colour lines only
    /// while Samples is loaded.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("Home", 0, Home);
        Host.RegisterScene("Level", 1, Level);
        Host.RegisterScene("GamePlay1", 2, GamePlay1);
        Host.RegisterScene("Popup1", 3, Popup1);
        Host.RegisterScene("Samples", 4, Samples);
    }

    /// <summary>
    /// The sprite is a blank 64 by 64 texture with its pivot at the centre. Setting the name
    /// matters, because Program's show prints an image's sprite name, for example "image Sound:
    /// SoundOn".
    /// </summary>
    static Sprite Blank(string name)
    {
        var sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// SetParent with false keeps the local values, so a child created here sits at its parent's
    /// position. A null parent leaves the object at the root. The tag is set only when one is
    /// passed.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, string tag = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        if (tag != null) go.tag = tag;
        return go;
    }

    /// <summary>
    /// Creating the object with a RectTransform makes the cast below valid. Program's Under also
    /// tests only objects whose transform is a RectTransform, so only objects made here can receive
    /// touches.
    /// </summary>
    static GameObject Ui(string name, Transform parent, float x = 0, float y = 0)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        ((RectTransform)go.transform).anchoredPosition = new Vector2(x, y);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    /// <summary>
    /// A Text on a new UI object at the parent's origin. Game components fill its text later.
    /// </summary>
    static Text Label(string name, Transform parent)
    {
        return Add<Text>(Ui(name, parent));
    }

    /// <summary>
    /// With no sprite passed, Program's show prints "none" for this image.
    /// </summary>
    static Image Img(string name, Transform parent, Sprite sprite = null)
    {
        var image = Add<Image>(Ui(name, parent));
        image.sprite = sprite;
        return image;
    }

    /// <summary>
    /// The image gives the button a visible target, and its blank sprite carries the button's name.
    /// The listener is optional: some buttons are wired by the caller after creation, and some get
    /// no listener here at all.
    /// </summary>
    static Button Btn(string name, Transform parent, UnityAction onClick = null)
    {
        var go = Ui(name, parent);
        Add<Image>(go).sprite = Blank(name);
        var button = Add<Button>(go);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// The canvas is placed at 640,360 and sized 1280 by 720, so it spans a 1280 by 720 screen
    /// whose corner is at 0,0. This matches Under, which tests screen points against rectangles
    /// with a null camera.
    /// </summary>
    static Transform Canvas(string name)
    {
        var go = new GameObject(name, typeof(RectTransform));
        var rect = (RectTransform)go.transform;
        rect.position = new Vector3(640, 360);
        rect.sizeDelta = new Vector2(1280, 720);
        Add<Canvas>(go);
        return rect;
    }

    /// <summary>What every scene holds: the SDK bridge, the sound player (clips 0 to 6) and the main camera.</summary>
    static GameObject Common()
    {
        // Adds the SDK bridge object and builds the sound player on a second object.
        Add<SDKManager>(Obj("SDKManager"));
        var sound = Obj("SoundController");
        var controller = Add<SoundController>(sound);
        // Seven 0.3 second clips named Sound0 to Sound6, so any clip index from 0 to 6 has a clip
        // behind it.
        for (int i = 0; i < 7; i++) controller.Clips.Add(new AudioClip("Sound" + i, 0.3f));
        // One source goes into the general AudioSources list. A second source on the same object
        // is kept apart for the footstep clip.
        controller.AudioSources.Add(Add<AudioSource>(sound));
        controller.TiengBuocChan = Add<AudioSource>(sound);
        controller.TiengBuocChan.clip = new AudioClip("Footstep", 0.5f);
        // The camera is tagged MainCamera and pulled back along z, in front of the scene objects
        // at z 0.
        var camera = Obj("Main Camera", null, "MainCamera");
        Add<Camera>(camera);
        camera.transform.position = new Vector3(0, 0, -100);
        // The camera is returned so GamePlay1 can add its own camera components to it.
        return camera;
    }

    static void Home()
    {
        Common();
        var canvas = Canvas("Canvas");
        var homeObj = Ui("HomePage", canvas);
        // HomePage and PopupQuit share one object, and the buttons below call into both.
        var home = Add<HomePage>(homeObj);
        var quit = Add<PopupQuit>(homeObj);
        home.SoundOn = Blank("SoundOn");
        home.SoundOff = Blank("SoundOff");
        // The lambda reads home.Sound when the button is clicked, not when the listener is added.
        // By then the assignment on this same line has stored the button's Image, so the click
        // passes that Image in.
        home.Sound = Btn("Sound", homeObj.transform, () => home.ButtonSoundClicked(home.Sound)).GetComponent<Image>();
        Btn("Play", homeObj.transform, home.ButtonPlayClicked);
        Btn("Christmas", homeObj.transform, home.ButtonChristmasClick);
        Btn("Quest", homeObj.transform, home.ButtonQuestClicked);
        Btn("More", homeObj.transform, home.ButtonMoreClicked);
        Btn("Rate", homeObj.transform, home.ButtonRateClicked);
        Btn("Share", homeObj.transform, home.ButtonShareClicked);
        // Exit and Quit are separate buttons: Exit calls HomePage's quit handler, while Quit opens
        // the PopupQuit popup.
        Btn("Exit", homeObj.transform, home.ButtonQuitClicked);
        Btn("Quit", homeObj.transform, quit.ShowPopUp);
        // The popup is a sibling of HomePage under the canvas, not a child of it, and it holds the
        // Yes, No and RateUs buttons.
        quit.Popup = Ui("QuitPopup", canvas);
        Btn("Yes", quit.Popup.transform, quit.YesClick);
        Btn("No", quit.Popup.transform, quit.NoClick);
        Btn("RateUs", quit.Popup.transform, quit.RateClick);

        // The character style panel has two style sprites, a preview image and a name label. Its
        // Style button is wired to ButtonBack.
        var style = Add<PlayerStyle>(Ui("PlayerStyle", canvas));
        style.ImgStyle1 = Blank("Style1");
        style.ImgStyle2 = Blank("Style2");
        style.CharView = Img("CharView", style.transform);
        style.CharacterName = Label("CharacterName", style.transform);
        Btn("Style", style.transform, style.ButtonBack);

        // The terms panel has four buttons, each bound to one TiaoKuan method.
        var terms = Add<TiaoKuan>(Ui("TiaoKuan", canvas));
        Btn("YinSi", terms.transform, terms.OpenYinSi);
        Btn("YongHu", terms.transform, terms.OpenYongHu);
        Btn("TongYi", terms.transform, terms.TongYi);
        Btn("BuTongYi", terms.transform, terms.BuTongYi);
    }

    static void Level()
    {
        Common();
        var canvas = Canvas("Canvas");
        var page = Add<PageLevelScript>(Ui("PageLevel", canvas));
        page.DotOn = Blank("DotOn");
        page.DotOff = Blank("DotOff");
        page.StarOn = Blank("StarOn");
        page.StarOff = Blank("StarOff");
        // Five on/off sprite pairs, one pair per map, named LevelOn0 to LevelOn4 and LevelOff0 to
        // LevelOff4.
        for (int m = 0; m < 5; m++)
        {
            page.LevelOn.Add(Blank("LevelOn" + m));
            page.LevelOff.Add(Blank("LevelOff" + m));
        }
        page.MapPage = Ui("MapPage", canvas);
        for (int m = 0; m < 5; m++)
        {
            // A C# for loop has one shared loop variable. Without this copy, every map button
            // would call MapLevelClick(5). With it, Map1 to Map5 pass 0 to 4.
            int map = m;
            var item = Add<MapItem>(Btn("Map" + (m + 1), page.MapPage.transform, () => page.MapLevelClick(map)).gameObject);
            item.On = Blank("MapOn");
            item.Off = Blank("MapOff");
            page.MapItems.Add(item);
        }
        // Back sits directly on the canvas, so it stays visible whichever page is shown.
        Btn("Back", canvas, page.ButtonBackClick);

        // Two scroll pages of ten levels; Init names them 0 to 19 and numbers them 01 to 20.
        page.LevelPage = Ui("LevelPage", canvas);
        page.ScrollRec = Ui("ScrollRec", page.LevelPage.transform).transform;
        page.DotContain = Ui("DotContain", page.LevelPage.transform).transform;
        for (int p = 0; p < 2; p++)
        {
            var scrollPage = Ui("Page" + (p + 1), page.ScrollRec);
            for (int l = 0; l < 10; l++)
            {
                // All twenty level buttons share the name "Level", so Program's "click Level 12"
                // picks the twelfth active one. The variable level is declared inside the loop
                // body, so each listener passes its own object.
                var level = Btn("Level", scrollPage.transform);
                level.onClick.AddListener(() => page.LevelClicked(level.gameObject));
                Label("Number", level.transform);
                var item = Add<LevelItem>(level.gameObject);
                // Every level item gets three star images, Star1 to Star3, as children of the
                // button.
                for (int s = 0; s < 3; s++) item.Stars.Add(Img("Star" + (s + 1), level.transform));
            }
            // The page index is copied for the same reason as map above: Dot1 calls SetDot(0) and
            // Dot2 calls SetDot(1).
            int id = p;
            // The dot's own Image also becomes its DotItem.Img and starts with the DotOff sprite.
            var dot = Btn("Dot" + (p + 1), page.DotContain, () => page.SetDot(id));
            (Add<DotItem>(dot.gameObject).Img = dot.GetComponent<Image>()).sprite = page.DotOff;
        }
        // The two tile buttons carry only a TileName string; no onClick listener is added here.
        Add<ButtonChooseTile>(Btn("TileJungle", canvas).gameObject).TileName = "jungle";
        Add<ButtonChooseTile>(Btn("TileChristmas", canvas).gameObject).TileName = "christmas";
    }

    static GameObject Bomb(string name)
    {
        // The Bomb tag is what Program's field prints as 'o'. The collider matches the 0.64 size
        // used for blocks.
        var go = Obj(name, null, "Bomb");
        Add<SpriteRenderer>(go);
        Add<BoxCollider2D>(go).size = new Vector2(0.64f, 0.64f);
        Add<BomScript>(go);
        return Host.Template(go);
    }

    static GameObject Flame(string name)
    {
        // Flames are tagged Effect, which the field prints as '*'. Their small circle collider is
        // a trigger.
        var go = Obj(name, null, "Effect");
        Add<SpriteRenderer>(go);
        var collider = Add<CircleCollider2D>(go);
        collider.isTrigger = true;
        collider.radius = 0.25f;
        Add<BurnEffect>(go);
        return Host.Template(go);
    }

    static GameObject Monster(string name, Type script)
    {
        // Monsters are tagged Monster. Each has three children: Sprite, an inactive Bang, and Ske
        // with a skeleton.
        var go = Obj(name, null, "Monster");
        Add<SpriteRenderer>(Obj("Sprite", go.transform));
        Obj("Bang", go.transform).SetActive(false);
        Add<SkeletonAnimation>(Obj("Ske", go.transform));
        var collider = Add<BoxCollider2D>(go);
        collider.isTrigger = true;
        collider.size = new Vector2(0.5f, 0.5f);
        // The behaviour type is passed in, so one shape serves every monster kind.
        go.AddComponent(script);
        // The object is returned without templating, so the caller can set fields first. GamePlay1
        // fills the Ske fields and only then templates each monster.
        return go;
    }

    static GameObject Animated(string name, Transform parent, string state, params (float time, string method)[] events)
    {
        var go = Obj(name, parent);
        var animator = Add<Animator>(go);
        animator.defaultState = state;
        // Each event calls the named method at the given time into the state. For example, ScoreUp
        // calls SetCheckTrue at 0.3 s and Remove at 0.8 s.
        foreach (var e in events) animator.AddEvent(state, e.time, e.method);
        return go;
    }

    static void GamePlay1()
    {
        var camera = Common();
        // A view smaller than the map (4 cells up and down), so CameraFollow's bounds can hold it.
        camera.GetComponent<Camera>().orthographicSize = 2.56f;
        Add<ShowFullAds>(camera);
        Add<CameraFollow>(camera);
        var canvas = Canvas("Canvas");
        var gameController = Obj("GameController");
        // GameController, GameBoard and MapController share one object.
        var gc = Add<GameController>(gameController);
        var board = Add<GameBoard>(gameController);
        Add<MapController>(gameController);
        gc.Speed = 2;
        // The hide colour keeps white but drops alpha to 0.3.
        gc.HideColor = new Color(1, 1, 1, 0.3f);

        // Prefabs.
        var block = Obj("Block", null, "Stone");
        // Blocks are built tagged Stone. Program's field prints Stone as '#', Brick as '=' and
        // anything else as '.'.
        Add<SpriteRenderer>(block);
        Add<BoxCollider2D>(block).size = new Vector2(0.64f, 0.64f);
        Add<BlockScript>(block);
        Add<AStarNode>(block);
        Add<SpriteRenderer>(Obj("Animation", block.transform));
        // The block object, with its collider, script, path-finding node and Animation child,
        // becomes the block prefab.
        gc.BlockPrefab = Host.Template(block);
        // The normal bomb and the current bomb prefab start as the same template.
        gc.BomNormal = gc.BomPrefab = Bomb("Bom");
        gc.BomNoen = Bomb("BomNeon");
        gc.BurnCenter = Flame("BurnCenter");
        gc.BurnConnect = Flame("BurnConnect");
        gc.BurnFinal = Flame("BurnFinal");
        // The fourth flame, named BurnBrick, is the general BurnPrefab.
        gc.BurnPrefab = Flame("BurnBrick");
        var gift = Obj("Gift", null, "Gift");
        // The gift's Img is its own renderer. The field prints the last character of that
        // renderer's sprite name, so a sprite named Gift3 shows as '3'.
        Add<GiftScript>(gift).Img = Add<SpriteRenderer>(gift);
        var giftCollider = Add<CircleCollider2D>(gift);
        giftCollider.isTrigger = true;
        giftCollider.radius = 0.25f;
        // Effect is the gift's first child. Program's field reads GetChild(0).activeSelf, and a
        // gift still under its brick shows only while Effect is active.
        Animated("Show", Obj("Effect", gift.transform).transform, "Show1");
        gc.GiftPrefab = Host.Template(gift);
        // Seven sprites named Gift0 to Gift6, which give the field the digits 0 to 6.
        for (int i = 0; i < 7; i++) gc.ImgGift.Add(Blank("Gift" + i));
        var scoreUp = Obj("ScoreUp");
        // Text is a child of ScoreUp, so the template carries the parent object together with its
        // animated text.
        var scoreText = Animated("Text", scoreUp.transform, "ScoreUp", (0.3f, "SetCheckTrue"), (0.8f, "Remove"));
        Add<TextMesh>(scoreText);
        Add<TextScore>(scoreText);
        gc.ScoreUp = Host.Template(scoreUp);
        // The die effect calls RemoveEffect half a second into its Die state.
        var dieEffect = Animated("MonsterDieEffect", null, "Die", (0.5f, "RemoveEffect"));
        Add<MonsterDieEffect>(dieEffect);
        gc.MonsterDieEffect = Host.Template(dieEffect);
        var monster2 = Monster("Monster2", typeof(Monster2));
        monster2.GetComponent<Monster2>().Ske = monster2.GetComponentInChildren<SkeletonAnimation>();
        var monster3 = Monster("Monster3", typeof(Monster3));
        monster3.GetComponent<Monster3>().Ske = monster3.GetComponentInChildren<SkeletonAnimation>();
        // Monster3 also gets an Animator on its root object.
        monster3.GetComponent<Monster3>().Ani = Add<Animator>(monster3);
        var chaser = Monster("MonsterAStar", typeof(MonsterScript));
        // The chaser carries both MonsterScript and AStarMonster, and its skeleton goes to the
        // AStarMonster.
        Add<AStarMonster>(chaser).Ske = chaser.GetComponentInChildren<SkeletonAnimation>();
        // Templates enter the list in the order Monster1, Monster2, Monster3, MonsterAStar, which
        // gives them indices 0 to 3.
        foreach (var m in new[] { Monster("Monster1", typeof(Monster1)), monster2, monster3, chaser }) gc.MonsterPrefabs.Add(Host.Template(m));

        // The hero.
        var player = Obj("Player", null, "Player");
        var ps = Add<PlayerScript>(player);
        var pc = Add<PlayerController>(player);
        Add<BoxCollider2D>(player).size = new Vector2(0.5f, 0.5f);
        // PlayerDie sits on the Die child, whose animation calls Gameover after one second.
        Add<PlayerDie>(Animated("Die", player.transform, "Die", (1f, "Gameover")));
        // The Protect child starts inactive.
        Obj("Protect", player.transform).SetActive(false);
        ps.PlayerSke = Add<SkeletonAnimation>(Obj("Ske1", player.transform));
        // Ske2 is created, but only Ske1 is stored on PlayerScript.
        Add<SkeletonAnimation>(Obj("Ske2", player.transform));
        ps.PlayerAni = Add<Animator>(Obj("Animation", player.transform));
        ps.Trans = player.transform;
        // The arrow pivot is a child of the player, and the arrow itself starts hidden under the
        // pivot.
        var arrow = Add<ArrowControl>(Obj("ArrowPivot", player.transform));
        arrow.Trans = arrow.transform;
        arrow.Arrow = Obj("Arrow", arrow.transform).transform;
        arrow.Arrow.gameObject.SetActive(false);
        pc.ArrowControl = arrow;
        gc.Player = ps;
        // Finish is tagged Finish, which the field prints as 'E'.
        var finish = Obj("Finish", null, "Finish");
        Add<SpriteRenderer>(finish);
        var finishCollider = Add<BoxCollider2D>(finish);
        finishCollider.isTrigger = true;
        finishCollider.size = new Vector2(0.5f, 0.5f);
        gc.Finish = finish.transform;
        finish.SetActive(false); // the exit shows only when its brick breaks

        // The play HUD, shown by Play now.
        var play = Canvas("GamePlay");
        // This canvas is gc.GamePlay, and Program prints the field only while this object is
        // active in the hierarchy.
        gc.GamePlay = play.gameObject;
        gc.LifeView = Label("Life", play);
        gc.TimeView = Label("Time", play);
        gc.ScoreView = Label("Score", play);
        gc.SpeedView = Label("Speed", play);
        gc.BombSizeView = Label("BombSize", play);
        gc.NumBombView = Label("NumBomb", play);
        gc.NumMonsterView = Label("Monsters", play);
        gc.NhinXuyenView = Label("XRayCount", play);
        gc.DongBangView = Label("FreezeCount", play);
        // The pause, bomb, X-ray and freeze buttons call GameBoard and GameController methods
        // directly.
        Btn("PauseButton", play, board.ButtonPauseClicked);
        Btn("BombButton", play, gc.SetBom);
        Btn("XRayButton", play, gc.ShowAllGift);
        Btn("FreezeButton", play, gc.DongBangQuai);
        // The touch joystick covers the left half of the screen; its children's anchored positions are screen pixels.
        var joyObj = Ui("Joytick", play, -640, -360);
        ((RectTransform)joyObj.transform).pivot = Vector2.zero;
        ((RectTransform)joyObj.transform).sizeDelta = new Vector2(640, 720);
        var joy = gc.JoyTick = Add<JoytickControl>(joyObj);
        // Base and Thumb start at the same point, 200,200 from the joystick's bottom-left pivot,
        // sized 200 and 80.
        joy.Joytick = (RectTransform)Ui("Base", joyObj.transform, 200, 200).transform;
        joy.Joytick.sizeDelta = new Vector2(200, 200);
        joy.Thumb = (RectTransform)Ui("Thumb", joyObj.transform, 200, 200).transform;
        joy.Thumb.sizeDelta = new Vector2(80, 80);
        // The joystick's start, move and end events are forwarded to the player controller. The
        // first two pass the joystick itself.
        joy.OnStartMove.AddListener(() => pc.JoyTickStartMove(joy));
        joy.OnMove.AddListener(() => pc.JoytickMove(joy));
        joy.OnEndMove.AddListener(pc.JoytickMoveEnd);
        play.gameObject.SetActive(false);

        // Pause, revive and result panels.
        var boardObj = gc.Board = board.GameBoardObj = Ui("Board", canvas);
        board.StarOn = Blank("StarOn");
        board.StarOff = Blank("StarOff");
        // Pause, ReLive and Result are all children of Board.
        board.Pause = Ui("Pause", boardObj.transform);
        Btn("Resume", board.Pause.transform, board.ButtonResumeClicked);
        Btn("Menu", board.Pause.transform, board.ButtonMenuClicked);
        Btn("Replay", board.Pause.transform, board.ButtonRePlayClicked);
        var soundButton = Btn("SoundButton", board.Pause.transform);
        var sound = Add<SoundButton>(soundButton.gameObject);
        sound.SoundOn = Blank("SoundOn");
        sound.SoundOff = Blank("SoundOff");
        // The listener passes the button's own Image, so the sound button can swap its sprite
        // between SoundOn and SoundOff.
        soundButton.onClick.AddListener(() => sound.ButtonSoundClicked(soundButton.GetComponent<Image>()));
        board.ReLive = Ui("ReLive", boardObj.transform);
        Btn("ReLiveYes", board.ReLive.transform, board.ReLiveYes);
        Btn("ReLiveNo", board.ReLive.transform, board.ReLiveNo);
        var result = Ui("Result", boardObj.transform);
        board.Complete = Ui("Complete", result.transform);
        Btn("Next", board.Complete.transform, board.ButtonNextClicked);
        board.Gameover = Ui("Gameover", result.transform);
        // Menu and replay sit on Result itself, so both the Complete and the Gameover outcome can
        // use them.
        Btn("ResultMenu", result.transform, board.ButtonMenuClicked);
        Btn("ResultReplay", result.transform, board.ButtonRePlayClicked);
        board.Score = Label("ResultScore", result.transform);
        for (int i = 0; i < 3; i++) board.Stars.Add(Img("ResultStar" + (i + 1), result.transform));
        // All three panels and the board itself start inactive. Hiding boardObj hides the whole
        // board, children included.
        foreach (var panel in new[] { board.Pause, board.ReLive, result, boardObj }) panel.SetActive(false);

        // The shop shown before play.
        var shopObj = Ui("Shop", canvas);
        var shop = Add<ShopController>(shopObj);
        // Bomb size and bomb count start at 1, and each upgrade costs 100.
        shop.BombSize = shop.NumBomb = 1;
        shop.BombSizePrice = shop.SpeedPrice = shop.TimePrice = shop.NumBombPrice = 100;
        shop.TotalScoreView = Label("Coin", shopObj.transform);
        var on = Blank("PowerOn");
        var off = Blank("PowerOff");
        // The starting levels 1, 0, 0, 1 match the BombSize and NumBomb values set above.
        foreach (var (name, type, level) in new[] { ("BombSize", PowerTypes.BombSize, 1), ("Speed", PowerTypes.Speed, 0), ("Time", PowerTypes.Time, 0), ("NumBomb", PowerTypes.NumBom, 1) })
        {
            var row = Ui("Power" + name, shopObj.transform);
            var power = Add<PowerScript>(row);
            power.PowerType = type;
            power.OnImg = on;
            power.OffImg = off;
            // The first level images up to the starting level show PowerOn. BombSize, at level 1,
            // starts with one PowerOn and four PowerOff.
            for (int i = 0; i < 5; i++) power.PowerImg.Add(Img(name + "Level" + (i + 1), row.transform, i < level ? on : off));
            // Sub and Add get no listener here; they are only stored on the PowerScript.
            power.ButtonSub = Btn(name + "Sub", row.transform);
            power.ButtonAdd = Btn(name + "Add", row.transform);
        }
        foreach (var (name, type) in new[] { ("XRay", SingleUseTypes.NhinXuyen), ("Freeze", SingleUseTypes.DongBang) })
        {
            // Each single-use item has a buy button and a label for how many are owned.
            var item = Add<SingleUseItem>(Ui(name, shopObj.transform));
            item.SingleUseType = type;
            item.ButtonCong = Btn(name + "Buy", item.transform);
            item.View = Label(name + "Owned", item.transform);
        }
        Btn("Free100", shopObj.transform, shop.Free100);
        Btn("PlayNow", shopObj.transform, shop.PlayNow);
        Btn("BackToLevel", shopObj.transform, shop.BackToLevelPage);
        var chooser = Add<ButtonChooseJoytick>(Ui("JoytickChooser", shopObj.transform));
        chooser.On = Blank("JoytickOn");
        chooser.Off = Blank("JoytickOff");
        for (int i = 0; i < 4; i++)
        {
            // The mode is copied so Joytick0 to Joytick3 pass 0 to 3.
            int mode = i;
            Btn("Joytick" + i, chooser.transform, () => chooser.ButtonClick(mode));
        }
        // The warning calls Hide 1.5 s into WarningAni and shows its message through WarningText.
        var warning = Animated("Warning", canvas, "WarningAni", (1.5f, "Hide"));
        Add<WarningScript>(warning).View = Label("WarningText", warning.transform);

        var particles = Obj("Particles");
        Add<ParticleSystem>(particles);
        // UnscaledTimeParticle sits beside the particle system on the same object.
        Add<UnscaledTimeParticle>(particles);
        Add<ReloadSceneOnKeyDown>(Obj("ReloadScene"));
    }

    static void Popup1()
    {
        Common();
        var canvas = Canvas("Canvas");
        // The popup item is built with no parent, then registered in Resources under "PopupItem"
        // as a template.
        var itemObj = Ui("PopupItem", null);
        var item = Add<PopupItem>(itemObj);
        item.Share = Blank("Share");
        item.Rate = Blank("Rate");
        item.Img = Img("Icon", itemObj.transform);
        item.Content = Label("Content", itemObj.transform);
        item.TimeView = Label("TimeView", itemObj.transform);
        item.PointView = Label("PointView", itemObj.transform);
        // This button gets no listener here.
        Btn("Button", itemObj.transform);
        Resources.Register("PopupItem", Host.Template(itemObj));
        // Contain is an empty object placed on the canvas.
        Ui("Contain", canvas);
        Add<GetData>(Obj("GetData"));
        var close = Btn("Close", canvas);
        // The Close button's listener is the ButtonClosePopup component added to that same button.
        close.onClick.AddListener(Add<ButtonClosePopup>(close.gameObject).ButtonCloseClick);
    }

    /// <summary>The short example of the components no game scene uses: Sequences, Paths, Follow and ButtonControl.</summary>
    static void Samples()
    {
        var cube = Obj("Cube");
        // The MeshRenderer gives the cube a material colour, which Program's show prints in
        // Samples.
        Add<MeshRenderer>(cube);
        Add<Sequences>(Obj("Sequences")).cube = cube.transform;
        Add<Paths>(Obj("Paths")).target = Obj("PathTarget").transform;
        var target = Obj("FollowTarget");
        // The follow target starts 4 units along x from the origin.
        target.transform.position = new Vector3(4, 0, 0);
        Add<Follow>(Obj("Follower")).target = target.transform;
        // A 200 by 100 button in the middle of the screen.
        var button = Add<ButtonControl>(Ui("ButtonControl", Canvas("Canvas")));
        ((RectTransform)button.transform).sizeDelta = new Vector2(200, 100);
        // Animation is a child image of the button.
        Img("Animation", button.transform);
        (button.NormalSprite, button.PressSprite, button.NormalColor, button.PressColor, button.ScaleWhenPress) = (Blank("ButtonNormal"), Blank("ButtonPressed"), Color.white, Color.yellow, true);
        // Each event logs its own word, so a full tap logs "ButtonControl down", "up" and "click".
        foreach (var (e, name) in new[] { (button.OnEnterEvent, "enter"), (button.OnExitEvent, "exit"), (button.OnPointerDownEvent, "down"), (button.OnPointerUpEvent, "up"), (button.OnClickEvent, "click") })
            e.AddListener(() => Debug.Log("ButtonControl " + name));
    }
}
