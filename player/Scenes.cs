// The three levels, built in code as the editor would have built them: 0 the menu, 1 the game,
// 2 the guide. Art is a blank placeholder: a named sprite, texture or audio clip.
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Must run before LoadLevel, which calls the builder stored for the level number.
    /// </summary>
    public static void Register()
    {
        Engine.levels[0] = Menu;
        Engine.levels[1] = Game;
        Engine.levels[2] = Guide;
    }

    /// <summary>
    /// Builders only create objects, and each object joins the scene as it is made. LoadLevel then
    /// wakes the active ones, so inactive dialogs and panels stay asleep until shown.
    /// </summary>
    private static void Menu()
    {
        MainCamera();
        GameObject controller = Make("MenuController", 0, 0);
        MenuController menu = controller.AddComponent<MenuController>();
        Sound(controller, "click");
        // Hit boxes are the scale: 3 × 0.8 spans ±1.5 in x and ±0.4 in y, so these three buttons
        // one unit apart never overlap.
        menu.newgame = Button(Make("newgame", 0, 1), 3, 0.8f);
        menu.guide = Button(Make("guide", 0, 0), 3, 0.8f);
        menu.rate = Button(Make("rate", 0, -1), 3, 0.8f);
        menu.sound = Button(Make("sound", 2, -2.5f), 0.8f, 0.8f);
        // With no sprite and no colour this draws nothing until a sprite is assigned.
        menu.sound.AddComponent<SpriteRenderer>();
        menu.soundOn = new Sprite { name = "soundOn" };
        menu.soundOff = new Sprite { name = "soundOff" };
        menu.exitDialog = Make("exitDialog", 0, 0);
        menu.exitDialog.AddComponent<MenuExitGameDialog>().menuController = controller;
        menu.exitDialog.SetActive(false);

        GameObject promotion = Make("CrossPromotionController", 0, 0);
        CrossPromotionController cross = promotion.AddComponent<CrossPromotionController>();
        Sound(promotion, "click");
        cross.crossPromotionObj = Make("crossPromotion", 0, -20);
        cross.icon1 = Icon(cross.crossPromotionObj, 1, -26, out cross.sprite1);
        cross.icon2 = Icon(cross.crossPromotionObj, 2, 0, out cross.sprite2);
        cross.icon3 = Icon(cross.crossPromotionObj, 3, 26, out cross.sprite3);
        cross.crossPromotionObj.SetActive(false);

        GameObject newGame = Make("NewGameButton", 0, 0);
        Sound(newGame, "click");
        newGame.AddComponent<NewGameButton>().texture = new Texture2D { name = "NEW GAME" };
        GameObject guide = Make("GuideButton", 0, 0);
        Sound(guide, "click");
        guide.AddComponent<GuideButton>().texture = new Texture2D { name = "GUIDE" };
        GameObject rate = Make("RateButton", 0, 0);
        Sound(rate, "click");
        rate.AddComponent<RateButton>().texture = new Texture2D { name = "RATE" };
    }

    private static void Game()
    {
        MainCamera();
        GameObject controller = Make("GameController", 0, 0);
        GameController game = controller.AddComponent<GameController>();
        Sound(controller, "click");
        Sound(controller, "swipe");
        Sound(controller, "game over");
        // The Board keeps a Renderer with no colour, so it draws nothing until a colour is set on
        // its material.
        GameObject board = Tagged(Make("Board", 0, 0), "Board");
        board.AddComponent<Renderer>();
        board.transform.localScale = new Vector3(5, 5, 1);

        // Labels and values share y 4.2 and step 0.8 in x, so Render prints them on one row. An
        // empty value draws nothing until its text is set.
        Text("scoreLabel", "SCORE", -2.4f, 4.2f);
        Tagged(Text("Score", "", -1.6f, 4.2f), "Score");
        Text("movesLabel", "MOVES", -0.6f, 4.2f);
        Tagged(Text("Moves", "", 0.2f, 4.2f), "Moves");
        Text("bestLabel", "BEST", 1.2f, 4.2f);
        Tagged(Text("Best", "", 2f, 4.2f), "Best");
        Text("nextLabel", "NEXT", -0.6f, 3.5f);
        Tagged(Make("Next", 0.2f, 3.5f), "Next").AddComponent<Renderer>();
        // Replay, Undo and Back are 1.4 wide and 1.8 apart, so their ±0.7 hit boxes leave gaps
        // between them.
        Tagged(Button(Sprite(Make("Replay", -1.8f, 2.8f), "REPLAY"), 1.4f, 0.5f), "Replay");
        Tagged(Button(Sprite(Make("Undo", 0, 2.8f), "UNDO"), 1.4f, 0.5f), "Undo");
        // Sits at the same spot as the Undo sprite but nearer (z -0.1), so Render shows this text
        // instead of "UNDO" while it is non-empty.
        game.undoText = Text("undoText", "", 0, 2.8f, -0.1f);
        Tagged(Button(Sprite(Make("Back", 1.8f, 2.8f), "BACK"), 1.4f, 0.5f), "Back");

        // Built in the scene, then taken out by Prefab together with its Number child; copies come
        // back through Instantiate.
        GameObject tile = Make("Tile", 0, 0);
        tile.AddComponent<TileController>();
        tile.AddComponent<Renderer>();
        tile.transform.localScale = new Vector3(1.25f, 1.25f, 1);
        // The Number child sits at the tile's centre at z -0.5, so a non-empty number hides the
        // tile's colour in Render.
        Text("Number", "", 0, 0, -0.5f, tile);
        game.tilePrefab = Engine.Prefab(tile);
        game.nullTilePrefab = Engine.Prefab(Sprite(Make("NullTile", 0, 0), "."));

        game.restartDialog = Make("restartDialog", 0, 0);
        game.restartDialog.AddComponent<RestartGameDialog>().gameController = controller;
        game.restartDialog.SetActive(false);
        game.exitDialog = Make("exitDialog", 0, 0);
        game.exitDialog.AddComponent<ExitGameDialog>().gameController = controller;
        game.exitDialog.SetActive(false);

        // At z -5 the box and its children are nearer than the objects built here at z 0, so they
        // win where they overlap.
        game.gameOverBox = Sprite(Make("gameOverBox", 0, -3.3f, -5), "GAME OVER");
        game.gameOverBox.AddComponent<GameOverController>();
        game.gameOverBox.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        // Child positions add to the parent's without its scale, so this button's centre lands at
        // (-1.2, -4.0), unaffected by the box's 0.1 scale.
        game.overReplayButton = Button(Make("overReplayButton", -1.2f, -0.7f, 0, game.gameOverBox), 2, 0.6f);
        game.overReplayText = Text("overReplayText", "REPLAY", 0, 0, -0.1f, game.overReplayButton);
        game.overMainMenuButton = Button(Make("overMainMenuButton", 1.2f, -0.7f, 0, game.gameOverBox), 2, 0.6f);
        game.overMainMenuText = Text("overMainMenuText", "MAIN MENU", 0, 0, -0.1f, game.overMainMenuButton);
        game.gameOverBox.SetActive(false);
    }

    private static void Guide()
    {
        MainCamera();
        GameObject controller = Make("GuideController", 0, 0);
        controller.AddComponent<GuideController>();
        Sound(controller, "click");
        Tagged(Sprite(Make("Back", 0, -3), "BACK"), "Back").transform.localScale = new Vector3(1.4f, 0.5f, 1);
    }

    /// <summary>
    /// The parent is set before the position so that the position is local. Setting the parent also
    /// lists the child, which Prefab, Instantiate and Destroy walk.
    /// </summary>
    private static GameObject Make(string name, float x, float y, float z = 0, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    private static void MainCamera()
    {
        Tagged(Make("Main Camera", 0, 0, -10), "MainCamera").AddComponent<Camera>();
    }

    private static GameObject Tagged(GameObject go, string tag)
    {
        go.tag = tag;
        return go;
    }

    /// <summary>
    /// RaycastAll uses localScale as the hit box size around the position, so width and height here
    /// set the touch area.
    /// </summary>
    private static GameObject Button(GameObject go, float width, float height)
    {
        go.transform.localScale = new Vector3(width, height, 1);
        go.AddComponent<Collider2D>();
        return go;
    }

    private static GameObject Sprite(GameObject go, string sprite)
    {
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
        return go;
    }

    private static GameObject Text(string name, string text, float x, float y, float z = 0, GameObject parent = null)
    {
        GameObject go = Make(name, x, y, z, parent);
        go.AddComponent<TextMesh>().text = text;
        return go;
    }

    private static void Sound(GameObject go, string clip)
    {
        // AudioSource.Play logs "sound: " with this clip's name, so the name is what the
        // transcript shows.
        go.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
    }

    /// <summary>
    /// Each icon is a 12 × 12 hit box one unit nearer than the panel. Its empty sprite child is
    /// returned through the out parameter, and icons start inactive.
    /// </summary>
    private static GameObject Icon(GameObject panel, int n, float x, out GameObject sprite)
    {
        GameObject icon = Button(Make("icon" + n, x, 0, -1, panel), 12, 12);
        sprite = Make("sprite" + n, 0, 0, -0.1f, icon);
        sprite.AddComponent<SpriteRenderer>();
        icon.SetActive(false);
        return icon;
    }
}
