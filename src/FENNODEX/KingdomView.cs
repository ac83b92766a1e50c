/*
 * Drives a screen with three buttons: two open other views and one runs the shared back-button
 * handler. OnInitialize wires the buttons once. Each OpenView call switches the background music
 * and may resume a tutorial.
 */
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    public class KingdomView : ContentsUIBase
    {
        private UILabel _speechBubble;

        private enum Parts
        {
            kCreateButton = 1,
            kSearchButton = 2,
            kBackButton = 99,
        }

        protected override void OnInitialize()
        {
            UIButton uiButton = null;

            // Parts are looked up by the enum's integer values, so the enum numbers must match the
            // keys of the parts collection.
            uiButton = parts[(int)Parts.kCreateButton].GetComponent<UIButton>();
            EventDelegate.Add(uiButton.onClick, new EventDelegate.Callback(this.CreateButtonClick));
            uiButton = parts[(int)Parts.kSearchButton].GetComponent<UIButton>();
            EventDelegate.Add(uiButton.onClick, new EventDelegate.Callback(this.SearchButtonClick));
            GameObject backButton = parts[(int)Parts.kBackButton];
            // The back button's UIButton sits on a child object of its part, unlike the other two
            // buttons, which carry it on the part itself.
            uiButton = backButton.GetComponentInChildren<UIButton>();
            EventDelegate.Add(uiButton.onClick, new EventDelegate.Callback(this.BackButtonClick));
        }

        public override void OpenView()
        {
            base.OpenView();

            var BGMController = MonoSingleton<BGMController>.instance as BGMController;
            // The music is set on every opening, not only on the first.
            BGMController.SetBGM(BGMController.KINGDOM, true);

            // Both start table numbers come from the same tutorial section table. IsInclusiveValue
            // receives the section 26 number first and the section 25 number second. When it
            // returns true, the tutorial starts again at its current table number with no extra
            // step action.
            int tutorailStartTableNo25 = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section25);
            int tutorailStartTableNo26 = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section26);
            if (MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(tutorailStartTableNo26, tutorailStartTableNo25) == true)
            {
                MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo, null);
            }
        }

        public override void CloseView()
        {
            base.CloseView();
        }

        private void CreateButtonClick()
        {
            // This view is not closed here, so the create view is opened while this one is left as
            // it is.
            var kingdomCreateView = ContentsUIBase.GetView(UIViewNo.kKingdomCreateView);
            kingdomCreateView.OpenView();
        }

        private void SearchButtonClick()
        {
            var kingdomSearchView = ContentsUIBase.GetView(UIViewNo.kKingdomSearchView);
            kingdomSearchView.OpenView();
        }

        private void BackButtonClick()
        {
            // Leaving goes through the shared BackButton singleton instead of calling CloseView
            // directly.
            MonoSingleton<BackButton>.instance.RunBackButton();
        }
    }
}
