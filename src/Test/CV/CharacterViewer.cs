/*
 * Unity component for the character viewer scene. Start collects child components and menus, then
 * chains asynchronous loads: asset settings, then the action tables, then sounds, effects,
 * fighters and enemies, and last all stage items, ending in OnLoadEnd. OnLoadEnd fills the menus,
 * publishes this object through CVUtil, builds a root with four child states, wires the menu
 * events and restores the last saved selection. Each select handler ignores a state that is
 * already active; otherwise it goes back to the root and then enters the chosen state with the
 * selected ID reserved.
 */
using ValriNex;
using Prirerex;
using UnityEngine;
using System;

namespace Test.CV
{
    /// <summary>
    /// Character確認画面
    /// このスクリプトを起動する前に、GameのStartを呼んで、
    /// ゲームオブジェクトやデータを作っておくこと
    /// </summary>
    public class CharacterViewer : MonoBehaviour
    {
        /// <summary>
        /// Created in OnLoadEnd; the menu handlers that use it are subscribed there too, so they
        /// never see it null.
        /// </summary>
        public StateRootNode stateRootNode { get; private set; }

        // 自前カメラ
        public CameraController cameraController { get; private set; }

        public SelectFighterMenu selectFighterMenu { get; private set; }

        public SelectEnemyMenu selectEnemyMenu { get; private set; }

        public SelectAnimMenu selectAnimMenu { get; private set; }

        public StageItemMenu selectBulletMenu { get; private set; }
        public StageItemMaker stageItemMaker { get; private set; }
        public ActionData gameData { get; private set; }
        public MainCamera mainCamera { get; private set; }

        /// <summary>
        /// 戦士や敵にはめる、魔法の足元
        /// </summary>
        public Transform magicPositionTransform { get; private set; }

        public FigurePivot figureBodyPartType;

        void Start()
        {
            // Forces normal time speed, because Time.timeScale is static in Unity and keeps its
            // value across scene loads.
            Time.timeScale = 1;

            if (Util.Find(gameObject, "_Test") != null)
            {
                Util.Find(gameObject, "_Test").SetActive(false);
            }

            ValriNex.Logic.logicTime.Start();

            gameObject.AddComponent<AssetResourceLoadMessage>();

            // Both effect parents are looked up here but used only later, inside the load
            // callback, where the action tool is given them.
            EffectParent effparent3d = Util.FindAndGetComponent<EffectParent>(gameObject, "EffectParent3D");
            EffectParent2D effparent2d = Util.FindAndGetComponent<EffectParent2D>(gameObject, "EffectParent2D");
            mainCamera = Util.FindAndGetComponent<MainCamera>(gameObject, "MainCamera");
            cameraController = Util.FindAndGetComponent<CameraController>(gameObject, "Camera3D");
            selectFighterMenu = Util.GetComponent<SelectFighterMenu>(gameObject);
            selectEnemyMenu = Util.GetComponent<SelectEnemyMenu>(gameObject);
            selectAnimMenu = Util.GetComponent<SelectAnimMenu>(gameObject);
            selectBulletMenu = Util.GetComponent<StageItemMenu>(gameObject);
            magicPositionTransform = Util.FindAndGetComponent<Transform>(gameObject, "MagicPosition");
            SoundVolumeSetting.ApplyVolumeToSoundUtil();
            
            // The order matters here. Asset settings come first, and the action tables load next.
            // Only inside their callback is the ActionTool set up, given all BGM, SE, enemies,
            // fighters and the default effects, and told to load.
            AssetResource.Initialize(AssetResourceSetting.MakeFromResourceFile("ActionPartLoadSetting"));
            ActionTableUtil.Initialize(() =>
            {
                var tool = new ValriNex.ActionTool();
                tool.SetEffectParent(effparent3d, effparent2d);
                tool.SetActionToolCamera(mainCamera);
                tool.soundMaker.ReserveAllBGM();
                tool.soundMaker.ReserveAllSE();
                tool.effectMaker.ReserveDefaultEffect();
                tool.characterDataMaker.ReserveAllEnemy();
                tool.characterDataMaker.ReserveAllFighter();
                tool.StartLoad(() =>
                {
                    // gameData and stageItemMaker exist only after the tool has loaded; the states
                    // reach stageItemMaker through CVUtil.
                    gameData = new ValriNex.ActionData();
                    stageItemMaker = new StageItemMaker(tool);

                    // アイテムをすべてロードする
                    stageItemMaker.AddLoadAllItem();

                    stageItemMaker.LoadStart(OnLoadEnd);
                });
            });
        }

        void OnLoadEnd()
        {
            // メニューを初期化
            selectFighterMenu.AddAllFigure();
            selectEnemyMenu.AddAllFigure();
            selectBulletMenu.AddAllItems();

            // CVUtil must be set before the states are built, because the FigureActionState
            // constructor reads CVUtil.cv to add its key controller.
            CVUtil.Initialize(this);

            stateRootNode = new StateRootNode();
            stateRootNode.AddChildNode(new FighterActionState());
            stateRootNode.AddChildNode(new EnemyActionState());
            stateRootNode.AddChildNode(new EnemyHeadState());
            stateRootNode.AddChildNode(new StageItemState());

            // 戦士生成
            selectFighterMenu.onSelect += OnFighterSelect;

            // 敵生成
            selectEnemyMenu.onSelectFigure += OnEnemySelect;
            selectEnemyMenu.onSelectHead += OnEnemyHeadSelect;

            selectBulletMenu.onSelect += OnBulletSelect;

            // Load returns null when nothing has been saved, and then no state is entered.
            PlayerPrefsData playerPrefsData = PlayerPrefsData.Load();
            if (playerPrefsData == null)
            {
                return;
            }

            // Any exception while restoring is logged as a warning and swallowed. The menu
            // handlers are already subscribed above, so the menus still work after a failed
            // restore.
            try
            {
                switch (playerPrefsData.selectType)
                {
                    case SelectType.Fighter:
                        // Only the reserved ID is set here; the state reads it back in OnActive
                        // and rebuilds the figure there.
                        stateRootNode.FindChild<FighterActionState>().reserveFighterFigureID = playerPrefsData.figureID;
                        stateRootNode.FindChild<FighterActionState>().SetCurrent();
                        break;

                    case SelectType.Enemy:
                        stateRootNode.FindChild<EnemyActionState>().reserveEnemyFigureID = playerPrefsData.figureID;
                        stateRootNode.FindChild<EnemyActionState>().SetCurrent();
                        break;
                    
                    case SelectType.EnemyHead:
                        stateRootNode.FindChild<EnemyHeadState>().reserveEnemyFigureID = playerPrefsData.figureID;
                        stateRootNode.FindChild<EnemyHeadState>().SetCurrent();
                        break;

                    case SelectType.StageItem:
                        StageItemState stageItemState = stateRootNode.FindChild<StageItemState>();
                        // Stage items need both the ID, which is kept in bulletID, and the item
                        // type.
                        stageItemState.reserveStageItemID = playerPrefsData.bulletID;
                        stageItemState.reserveStageItemType = playerPrefsData.stageItemType;
                        stageItemState.SetCurrent();
                        break;
                }
            }
            catch (Exception e)
            {
                Log.Warning("e:{0}", e.ToString());
            }
        }

        void OnFighterSelect()
        {
            FighterActionState fighterActionState = stateRootNode.FindChild<FighterActionState>();
            
            // An active fighter state already handles this same onSelect event through its own
            // subscription, so this handler does nothing in that case.
            if (fighterActionState.isActive)
            {
                return;
            }

            // The root is made current before the child, so a switch goes from the previous state
            // through the root into the new one.
            stateRootNode.SetCurrent();
            // The ID is reserved before SetCurrent so that OnActive can build the chosen figure
            // straight away.
            fighterActionState.reserveFighterFigureID = selectFighterMenu.selectFighterFigureID;

            fighterActionState.SetCurrent();
        }

        void OnEnemySelect()
        {
            EnemyActionState enemyActionState = stateRootNode.FindChild<EnemyActionState>();
            
            if (enemyActionState.isActive)
            {
                return;
            }

            stateRootNode.SetCurrent();
            enemyActionState.reserveEnemyFigureID = selectEnemyMenu.selectEnemyFigureID;

            enemyActionState.SetCurrent();
        }

        /// <summary>
        /// Uses the same selectEnemyFigureID as OnEnemySelect; the two handlers differ only in
        /// which event fired.
        /// </summary>
        void OnEnemyHeadSelect()
        {
            EnemyHeadState enemyHeadState = stateRootNode.FindChild<EnemyHeadState>();
            
            if (enemyHeadState.isActive)
            {
                return;
            }

            stateRootNode.SetCurrent();
            enemyHeadState.reserveEnemyFigureID = selectEnemyMenu.selectEnemyFigureID;

            enemyHeadState.SetCurrent();
        }

        void OnBulletSelect()
        {
            StageItemState stageItemState = stateRootNode.FindChild<StageItemState>();
            
            if (stageItemState.isActive)
            {
                return;
            }

            stateRootNode.SetCurrent();
            stageItemState.reserveStageItemID = selectBulletMenu.selectItemID;
            stageItemState.reserveStageItemType = selectBulletMenu.selectStageItemType;

            stageItemState.SetCurrent();
        }
    }
}
