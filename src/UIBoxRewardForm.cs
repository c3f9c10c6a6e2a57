/*
 * Shows the item list of a reward box chosen by ID and box type. OnFormShow reads the ID from
 * param[0] and an optional BoxRewardType from param[1], and InitRewardData looks up the reward
 * array and title for that type. The array is then converted to items for the reward bar, whose
 * items are recycled on hide.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.UI.Customs;
using Assets.Scripts.UI.Base;
using Assets.Scripts.Core.Items;
using Assets.Scripts.General;

namespace Assets.Scripts.UI.PopUp
{


    public class UIBoxRewardForm : BaseForm
    {
        private int[] BoxData;
        private int BoxID;
        private BoxRewardType boxRewardType;
        [Space(10)]
        [SerializeField] private RewardListBar _rewardListBar;

        [Space(10)]
        [SerializeField] private Text titleText;


        public override void OnFormShow(params object[] param)
        {
            base.OnFormShow(param);
            // param must hold at least one element, a boxed int; the cast throws otherwise.
            BoxID = (int)param[0];
            // When no type is passed, the box is a task box.
            boxRewardType = BoxRewardType.TaskBox;
            if (param.Length > 1)
            {
                boxRewardType = (BoxRewardType)param[1];
            }
            InitRewardData();


            _rewardListBar.Init(ItemTransformer.TransformItems(BoxData));
        }

        private void InitRewardData()
        {
            switch (boxRewardType)
            {
                case BoxRewardType.TaskBox:
                    BoxData = TaskActiveConfig.Get(BoxID).Reward;
                    titleText.text = GameConst.StringTaskRewardText;
                    break;
                case BoxRewardType.ServerArenaBox:
        
                    // The arena chest config is looked up with the ID offset by 100.
                    BoxData = PeakArenaChestConfig.Get(BoxID + 100).ItemList;
                    titleText.text = GameConst.StringArenaRewardText;

                    break;

            }
        }



        public override void OnFormHide()
        {
            base.OnFormHide();
            _rewardListBar.RecycleItems(true);
        }

        public override void OnClick(GameObject button)
        {
            base.OnClick(button);
            switch (button.name)
            {
                case "Close":
                    {
                        CloseForm();
                    }
                    break;
            }
        }
    }
}
