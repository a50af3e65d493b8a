/*
 * Loads the current map's ground texture into the background image, builds the map's plates from
 * their image bytes, and creates heroes, monsters, bosses, organs, triggers and effects under one
 * object layer. Init is a coroutine that waits for the bundle load and one end of frame before
 * InitPlate runs, so plates are built only after the background is set.
 */
using AssetBundles;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Combat
{
    public class BackgroundUI : BaseUI
    {
        public Hero heroPT;
        public Monster monsterPT;
        public Boss bossPT;
        public Organ organPT;
        public RectTransform platePT;
        public Transform triggerPT;
        public Transform effectPT;

        public Transform plateT;
        public Transform objectT;

        public Text roundText;
        public RawImage bgRI;

        /// <summary>
        /// Plates sit on a grid of CELL_SIZE units, and an image TEXTURE_SIZE wide is drawn exactly
        /// one cell wide.
        /// </summary>
        static int CELL_SIZE = 122;
        static float TEXTURE_SIZE = 160;

        MapEditor.Map map;

        public IEnumerator Init()
        {
            this.map = CombatController.Instance.MapInfo;

            AssetOperation operation = BundleManager.Instance.LoadAssetAsync("sprite/map/" + map.id, "ground");
            yield return operation;
            this.bgRI.texture = operation.GetAsset<Texture>();

            yield return new WaitForEndOfFrame();

            InitPlate();
        }


        void Update()
        {

        }

        void InitPlate()
        {
            if (this.map.plates == null || this.map.plates.Length == 0)
                return;

            for (int i = 0; i < this.map.plates.Length; i++)
            {
                // LoadImage resizes this texture to the decoded image, so the starting 2×2 size
                // has no effect.
                Texture2D texture2D = new Texture2D(2, 2);

                MapEditor.Plate plate = this.map.plates[i];

                texture2D.LoadImage(plate.imageBytes);
                RectTransform go = GameObject.Instantiate<RectTransform>(platePT, plateT, false);

                // An int divided by a float gives 122 / 160 = 0.7625, so a 160×160 image becomes
                // 122×122 and a 320×160 image becomes 244×122.
                float imageScale = BackgroundUI.CELL_SIZE / BackgroundUI.TEXTURE_SIZE;
                go.sizeDelta = new Vector2(texture2D.width, texture2D.height) * imageScale;
                // Grid coordinates become local units, so a plate at (2, 3) sits at (244, 366)
                // inside plateT.
                go.localPosition = new Vector2(plate.x * BackgroundUI.CELL_SIZE, plate.y * BackgroundUI.CELL_SIZE);
                // A pivot of Vector2.zero anchors the sprite at its bottom-left corner.
                go.GetComponent<Image>().sprite = Sprite.Create(texture2D, new Rect(0,0,texture2D.width, texture2D.height), Vector2.zero);
            }
        }

        public Monster InstantiateMonster(Item item)
        {
            // Each unit appears at the Item's world position with no rotation, parented to
            // objectT.
            return Object.Instantiate<Monster>(monsterPT, item.transform.position, Quaternion.identity, objectT);
        }

        public Hero InstantiateHero(Item item)
        {
            return Object.Instantiate<Hero>(heroPT, item.transform.position, Quaternion.identity, objectT);
        }

        public Boss InstantiateBoss(Item item)
        {
            return Object.Instantiate<Boss>(bossPT, item.transform.position, Quaternion.identity, objectT);
        }

        public Organ InstantiateOrgan(Item item)
        {
            return Object.Instantiate<Organ>(organPT, item.transform.position, Quaternion.identity, objectT);
        }

        public Transform InstantiateTrigger()
        {
            return Object.Instantiate<Transform>(triggerPT, objectT);
        }

        public Transform InstantiateEffect()
        {
            // Effects are taken from CombatController.Pool instead of being instantiated.
            return CombatController.Pool.Spawn(effectPT, objectT);
        }

    }
}
