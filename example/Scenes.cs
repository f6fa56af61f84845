/*
 * Builds the scenes in code: Register maps each scene name to a builder, and the engine runs that
 * builder on load with building set, so no Awake runs until the whole scene exists. Each builder
 * makes the objects the scripts use and fills their public fields, directly or through Set for
 * names made in loops. Register runs on every Open, and adding a name again replaces its builder.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes "menu", "collections" and "main", built in code as the editor would have saved them:
/// every object that a script finds by name or holds in a field, named as the code names it.
/// </summary>
public static class Scenes
{
    /// <summary>The parts in the order of PiecesCoordonates.listCoordonates.</summary>
    public static readonly string[] Parts = { "top_part_left", "top_part_right", "middle_part_right", "middle_part_left",
        "bottom_part_left", "middle_part_right_second", "middle_part_left_second", "bottom_part_right",
        "two_pieces_top", "two_pieces_left", "two_pieces_bottom", "two_pieces_right" };
    /// <summary>
    /// Each slot name is also a BrokenController field, and with "place" replaced by "Trash" it
    /// names the field for that slot's trash marker: "top_place" gives "top_Trash".
    /// </summary>
    public static readonly string[] Slots = { "top_place", "left_place", "right_place", "bottom_place", "bottom_place_right", "bottom_place_left" };

    public static void Register()
    {
        Engine.AddScene("menu", () => Menu(false));
        Engine.AddScene("collections", () => Menu(true));
        Engine.AddScene("main", MainScene);
    }

    /// <summary>
    /// A null parent leaves the object at the root; active false takes effect before any Awake,
    /// because nothing is woken while a scene is being built.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() => Make(name, parent, active).AddComponent<T>();

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Assigns a public field named at run time; a name with no public field makes GetField return
    /// null, so the call throws.
    /// </summary>
    static void Set(object target, string field, object value) => target.GetType().GetField(field).SetValue(target, value);

    /// <summary>
    /// Both scenes start with the fading script on "Main Camera", its fade texture named "black".
    /// </summary>
    static void Camera() => Add<Fading>("Main Camera").fadeOutTexture = new Texture2D { name = "black" };

    static void Menu(bool collections)
    {
        Camera();
        var menu = Add<MenuManager>("MenuManager");
        menu.levelText = Label("Level", menu.gameObject);
        menu.click = new AudioClip { name = "click" };
        menu.SPC = Add<SpecialPromotionController>("SpecialPromotion", menu.gameObject, false);
        // Only the plain menu gets the sound toggle; the collections scene gets the three
        // collection entries instead.
        if (!collections)
        {
            menu.sound = Add<Image>("Sound", menu.gameObject);
            menu.soundON = new Sprite { name = "soundON" };
            menu.soundOFF = new Sprite { name = "soundOFF" };
            return;
        }
        var entries = Add<CollectionsManager>("CollectionsManager");
        for (int i = 0; i < 3; i++)
        {
            // For i = 0 this sets GO_0_Lock to "Collection 1 locked" and GO_0_Unlock to
            // "Collection 1": fields count from 0, displayed names from 1.
            Set(entries, "GO_" + i + "_Lock", Make("Collection " + (i + 1) + " locked", entries.gameObject));
            Set(entries, "GO_" + i + "_Unlock", Make("Collection " + (i + 1), entries.gameObject));
        }
    }

    static void MainScene()
    {
        Camera();
        var game = Add<ManagerGame>("ManagerGame");
        var hud = game.gameObject;
        game.currentLevelText = Label("Level", hud);
        game.nextLevelText = Label("NextLevel", hud);
        game.scoreText = Label("Score", hud);
        game.progressBar = Add<Image>("ProgressBar", hud);
        game.nextPiece = Add<Image>("NextPiece", hud);
        // These panels, like the promo panel below, start inactive.
        game.pauseMenu = Make("PauseMenu", hud, false);
        game.levelCompleted = Make("LevelCompleted", hud, false);
        game.outOfMoves = Make("OutOfMoves", hud, false);
        game.gameOverMenu = Make("GameOverMenu", hud, false);
        game.scoreGameOver = Label("Score", game.gameOverMenu);
        game.PAC = Add<PromoAppController>("PromoApp", hud, false);
        foreach (var clip in new[] { "correctPlace", "wrongPlace", "click", "completeOnePart" })
            Set(game, clip, new AudioClip { name = clip });

        var trash = Add<BrokenController>("BrokenController");
        for (int s = 0; s < Slots.Length; s++)
        {
            var slot = Make(Slots[s]);
            slot.AddComponent<Animator>();
            Make("hexagon", slot);
            Make("outline", slot);
            Set(trash, Slots[s], slot);
            Set(trash, Slots[s].Replace("place", "Trash"), Make("trash", slot, false));
            // Slots lie in three columns and two rows; for s = 4 ("bottom_place_right") column is
            // 1 and row is 1, so part i sits at (10 * i, 50), one point per entry of Parts.
            int column = s % 3, row = s / 3;
            slot.AddComponent<PiecesCoordonates>().listCoordonates = Parts.Select((part, i) => new Vector2(250 * column - 250 + 10 * i, 300 - 250 * row)).ToArray();
        }
        trash.btn_Trash = Make("TrashButton", trash.gameObject);
        trash.btn_Trash.AddComponent<CanvasGroup>();
        trash.btn_Trash_WaitAD = Make("WatchAd", trash.btn_Trash);
        trash.btn_Trash_Ready = Make("Ready", trash.btn_Trash, false);

        Make("pieceCurrent");
        var dealer = Add<PiecesGenerator>("PiecesGenerator");
        // One prefab per part, in Parts order, each starting at (0, -600).
        dealer.allPieces = Parts.Select(Piece).ToArray();
        dealer.positionsOfPieces = Parts.Select(part => new Vector2(0, -600)).ToArray();

        var effects = Add<ParticleSystemController>("ParticleSystemController");
        // Two inactive effects per slot, each named as its field, such as
        // "top_place_CompletePiece".
        foreach (var slot in Slots)
            foreach (var effect in new[] { "_CompletePiece", "_CleanPiece" })
                Set(effects, slot + effect, Make(slot + effect, effects.gameObject, false));
        for (int i = 1; i <= 3; i++)
            Set(effects, "CompleteLevel_" + i, Make("CompleteLevel_" + i, effects.gameObject, false));

        var rate = Add<RateController>("_250k_RateController");
        Make("RatePrompt", rate.gameObject, false);
    }

    /// <summary>
    /// A piece asset, tagged by the part it fills; a two-part piece's children carry the tags of the
    /// parts it covers. Its last child is the score label.
    /// </summary>
    static GameObject Piece(string tag)
    {
        var piece = Make(tag);
        piece.tag = tag;
        // Only the four two-part tags cover parts; any other tag gets null and becomes a
        // single-part piece.
        string[] covers = tag == "two_pieces_top" ? new[] { "top_part_left", "top_part_right" }
            : tag == "two_pieces_bottom" ? new[] { "bottom_part_left", "bottom_part_right" }
            : tag == "two_pieces_left" ? new[] { "middle_part_left", "middle_part_left_second" }
            : tag == "two_pieces_right" ? new[] { "middle_part_right", "middle_part_right_second" }
            : null;
        if (covers == null)
        {
            piece.AddComponent<Image>();
            piece.AddComponent<AddScoreText>();
        }
        else
        {
            piece.AddComponent<AddScoreTextDouble>();
            foreach (var part in covers)
                Add<Image>(part, piece).gameObject.tag = part;
        }
        // Added after any part children, so it is the last child that the score scripts look up;
        // it starts hidden.
        Add<Text>("AddScore", piece, false).text = covers == null ? "+1" : "+2";
        // Takes the piece and its children out of the object and component lists, so they get no
        // lifecycle calls and Find skips them until cloned.
        return Engine.Prefab(piece);
    }
}
