/*
 * Lays out the language flags and sizes a slider from how many of them are visible. On enable, the
 * slider is sized from _NumberOfLanguage, then DisplayFlags packs the active flags into
 * consecutive slots and resizes the slider for that count plus one. Update writes the stored value
 * back every frame, so the slider stays where the code last set it.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Veldavan
{
    public class LanguageSelector : MonoBehaviour
    {
        
        public Slider _Slider;
        public GameObject[] _LanguageFlag;
        public Transform[] _FlagPosition;
        

        public int _NumberOfLanguage;

        

        float sliderValue;

        void OnEnable()
        {
            IncreaseSize(_NumberOfLanguage);
            DisplayFlags();
        }

        void Update()
        { 
            _Slider.value = sliderValue;
        }

        //scroll size increase function
        public void IncreaseSize(int size)
        {
            // Example: a size of 4 gives 0.462 × 4 / 8 = 0.231.
            _Slider.value = 0.462f * size / 8f;
            sliderValue = _Slider.value;
        }

        public void DisplayFlags()
        {
            int howManyTHislanguageArrayIsHiding = 0;
            int[] languageTHatNeedsToDisActivate = new int[10];
            // Only the first seven flags are checked, so _LanguageFlag needs at least seven
            // entries.
            for(int i = 0; i < 7; i ++) 
            {
                if(_LanguageFlag[i].activeSelf)
                {
                    languageTHatNeedsToDisActivate[howManyTHislanguageArrayIsHiding] = i;
                    howManyTHislanguageArrayIsHiding++; // needed later to size the scroll bar
                }
            }

            RectTransform _rect = _LanguageFlag[0].GetComponent<RectTransform>();
            for (int y = 0; y < howManyTHislanguageArrayIsHiding; y++)
            {
                // Active flags are packed in order. For example, flags 0, 2 and 5 move to slots 0,
                // 1 and 2, which requires that many entries in _FlagPosition.
                _LanguageFlag[languageTHatNeedsToDisActivate[y]].GetComponent<RectTransform>().position = _FlagPosition[y].position;
            }

            IncreaseSize(howManyTHislanguageArrayIsHiding + 1);
            
      }

        public void UnHideAllFlags() //used to -unhide -all -flags
        {
            for (int i = 0; i < 7; i++)
            {
                _LanguageFlag[i].SetActive(true);
            }
        }

        /// <summary>
        /// Slots are not repacked here; DisplayFlags must run again to close the gap.
        /// </summary>
        public void HideFlags(int index)    // hide one flag from the running array based on the index
        {
            _LanguageFlag[index].SetActive(false);
        }
        
	
    }
}
