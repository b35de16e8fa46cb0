/*
 * Describes each scene as prefab-format text and builds it through Host.Build; Program installs
 * Build as Host.SceneBuilder, so the game's later scene loads come back here. Each unindented line
 * gives an object's path and, after the colon, its components. Indented lines under it set that
 * object's fields, and @ refers to another listed object by its path. Build joins the shared
 * canvas text with one scene text and, for home and game, the tables text.
 */
using UnityEngine;

/// <summary>
/// The host's part of each scene: what Unity's scene file would hold for the scripts (objects, components and
/// inspector values), in the plain-text prefab format. Built when the game loads a scene.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Every scene starts with these four objects. PanelManager.Load finds Canvas_scene/PanelRoot
    /// by path, and without it the panels it instantiates get no parent.
    /// </summary>
    const string Canvases = @"
Canvas_scene
Canvas_scene/PanelRoot
Canvas_ui
Canvas_ui/Root
";

    /// <summary>
    /// A single object that holds the text-table components. Only home and game include it, so none
    /// of these components exists in the loading scene.
    /// </summary>
    const string Tables = @"
tables : otherInfo homeTalk biaobaiTalk WRText
";

    const string Home = @"
Canvas_scene/homePanel : homePanel
  start_btn = @Canvas_scene/homePanel/root/start_btn
  removeAd_btn = @Canvas_scene/homePanel/root/removeAd_btn
  reBuy_btn = @Canvas_scene/homePanel/root/reBuy_btn
  MoreGame_btn = @Canvas_scene/homePanel/root/MoreGame_btn
  dianZan_btn = @Canvas_scene/homePanel/root/dianZan_btn
  root = @Canvas_scene/homePanel/root
  text1 = @Canvas_scene/homePanel/root/reBuy_btn/Text
  text2 = @Canvas_scene/homePanel/root/removeAd_btn/Text
Canvas_scene/homePanel/root
Canvas_scene/homePanel/root/start_btn : Button
!Canvas_scene/homePanel/root/removeAd_btn : Button
Canvas_scene/homePanel/root/removeAd_btn/Text : Text
  text = 去除广告
Canvas_scene/homePanel/root/reBuy_btn : Button
Canvas_scene/homePanel/root/reBuy_btn/Text : Text
  text = 恢复购买
Canvas_scene/homePanel/root/MoreGame_btn : Button
Canvas_scene/homePanel/root/dianZan_btn : Button
Canvas_scene/homePanel/root/voice_btn : Button
Canvas_scene/homePanel/root/Store_btn : Button
Canvas_scene/homePanel/root/about_btn : Button
Canvas_scene/homePanel/root/Gold
Canvas_scene/homePanel/root/Gold/add : Button
Canvas_scene/homePanel/root/Gold/Text : Text
Canvas_scene/homePanel/root/sport_btn : Button
Canvas_scene/homePanel/root/sport_btn/Text : Text
Canvas_scene/homePanel/root/reData_btn : Button
Canvas_scene/homePanel/root/feaceBook_btn : Button
Canvas_scene/homePanel/root/wb_btn : Button
";

    /// <summary>
    /// The loadingManager here waits one second, then loads home when cur_level is 122 and game
    /// otherwise; Build handles both names.
    /// </summary>
    const string Loading = @"
Canvas_scene/loadingText : Text loadingText
loading : loadingManager
";

    /// <summary>
    /// Game concatenates this six times, so its three lines appear six times, each time with the
    /// same paths.
    /// </summary>
    const string Slot = @"
Canvas_ui/Root/uiPanel/itemRoot/root/Viewport/root/item : Image Button
!Canvas_ui/Root/uiPanel/itemRoot/root/Viewport/root/item/daoju : Image
!Canvas_ui/Root/uiPanel/itemRoot/root/Viewport/root/item/Image_jihuo : Image
";

    /// <summary>
    /// The indented lines give uiManager its bag buttons and gameSceneManager its UI root and
    /// panel, each by the path of an object listed in this text.
    /// </summary>
    const string Game = @"
Canvas_ui/Root/uiPanel : uiManager
  beibao = @Canvas_ui/Root/uiPanel/beibao
  openBeibao = @Canvas_ui/Root/uiPanel/openBeibao
!Canvas_ui/Root/uiPanel/Button_setting : Button
Canvas_ui/Root/uiPanel/Button_help : Button
Canvas_ui/Root/uiPanel/mask
Canvas_ui/Root/uiPanel/mask/root
Canvas_ui/Root/uiPanel/mask/root/Button_home : Button
Canvas_ui/Root/uiPanel/mask/root/Button_dianzan : Button
Canvas_ui/Root/uiPanel/mask/root/Button_Gold : Button
Canvas_ui/Root/uiPanel/mask/root/Button_Gold/Text : Text
Canvas_ui/Root/uiPanel/mask/root/Button_removeAD : Button
Canvas_ui/Root/uiPanel/mask/root/shouqi : Button
Canvas_ui/Root/uiPanel/mask/root2
Canvas_ui/Root/uiPanel/mask/root2/more_game : Button
Canvas_ui/Root/uiPanel/mask/root2/chenjiu : Button
Canvas_ui/Root/uiPanel/mask/root2/Button_voice : Button
Canvas_ui/Root/uiPanel/beibao : Button
!Canvas_ui/Root/uiPanel/openBeibao : Button
!Canvas_ui/Root/uiPanel/itemRoot
!Canvas_ui/Root/uiPanel/itemRoot/huiqu : Button
Canvas_ui/Root/uiPanel/itemRoot/root
Canvas_ui/Root/uiPanel/itemRoot/root/Viewport
Canvas_ui/Root/uiPanel/itemRoot/root/Viewport/root
" + Slot + Slot + Slot + Slot + Slot + Slot + @"
!Canvas_ui/Root/uiPanel/item : Image Button
!Canvas_ui/Root/uiPanel/item/daoju : Image
!Canvas_ui/Root/uiPanel/item/Image_jihuo : Image
Canvas_ui/Root/uiPanel/look : Button
Canvas_ui/Root/uiPanel/Button_vedio : showADMoveImage
!Canvas_ui/Root/uiPanel/Button_vedio/Button : Button
game : gameSceneManager
  uiRoot = @Canvas_ui/Root
  UIPanel = @Canvas_ui/Root/uiPanel
";

    /// <summary>Builds the named scene: home, loading or game.</summary>
    public static void Build(string name)
    {
        // Canvases always comes first, so the parent paths are listed before any line beneath
        // them.
        switch (name)
        {
            case "home": Host.Build(Canvases + Home + Tables); break;
            case "loading": Host.Build(Canvases + Loading); break;
            case "game": Host.Build(Canvases + Game + Tables); break;
            // An unknown name only logs an error, and no scene is built.
            default: Debug.LogError("no scene " + name); break;
        }
    }
}
