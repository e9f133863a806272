/*
 * Fills one fighter slot of the status panel from a FighterInfo: the icon, the name and eight stat
 * labels. When info is null it hides the icon and writes placeholder text instead. Each stat label
 * shows the base value followed by the bonus in parentheses, colored by the bonus's sign.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
    public class HudFighterParam : MonoBehaviour
    {
        void Awake()
        {
            
        }

        public void SetFighter(CharacterDataMaker maker, FighterInfo info)
        {
            var characterImage = Prirerex.Util.FindAndGetComponent<CharacterImage>(this.gameObject, "Icon");
            // A null info is how an empty slot is drawn; maker is not used in this branch, so
            // callers may pass null for both.
            if (info == null)
            {
                characterImage.gameObject.SetActive(false);
                Prirerex.Util.FindAndGetComponent<UILabel>(this.gameObject, "Name/Name").text = string.Empty;
                this.SetBorder("Param/jump");
                this.SetBorder("Param/run");
                this.SetBorder("Param/crash");
                this.SetBorder("Param/swim");
                this.SetBorder("Param/climb");
                this.SetBorder("Param/attack");
                this.SetBorder("Param/defense");
                this.SetBorder("Param/critical");
            }
            else
            {
                characterImage.gameObject.SetActive(true);
                characterImage.SetFighterIcon(maker, info);
                Prirerex.Util.FindAndGetComponent<UILabel>(this.gameObject, "Name/Name").text = info.name;
                FighterParam param = info.fighterParam;
                SetParamText("Param/run", param.run, param.addRun);
                SetParamText("Param/crash", param.crash, param.addCrash);
                SetParamText("Param/jump", param.jump, param.addJump);
                SetParamText("Param/swim", param.swim, param.addSwim);
                SetParamText("Param/climb", param.climb, param.addClimb);
                SetParamText("Param/attack", param.attack, param.addAttack);
                SetParamText("Param/defense", param.defense, param.addDefense);
                SetParamText("Param/critical", param.critical, param.addCritical);
            }
        }

        void SetParamText(string path, int param, int addparam)
        {
            string target;
            int n;
            // n counts only the visible characters of the bonus text, leaving out the color tags,
            // so the padding below lines values up.
            if (addparam > 0)
            {
                target = string.Format("[00FF00]+{0}[FFFFFF]", addparam);
                n = addparam.ToString().Length + 1;
            }
            else if (addparam == 0)
            {
                target = string.Format("{0}", addparam);
                n = addparam.ToString().Length;
            }
            else
            {
                // The minus sign is already part of ToString, so no extra character is added to n
                // here, unlike the + case.
                target = string.Format("[FF0000]{0}[FFFFFF]", addparam);
                n = addparam.ToString().Length;
            }
            
            string format = string.Empty;
            // Pads to five visible characters: +12 has n = 3 and gets two spaces, 0 has n = 1 and
            // gets four, and -5 has n = 2 and gets three. When n is 5 or more, no space is added.
            // For param 50 and bonus 12 the label reads 50(  [00FF00]+12[FFFFFF]).
            for (var i = 0; i < 5-n; i++)
            {
                format += " ";
            }
            
            Prirerex.Util.FindAndGetComponent<UILabel>(this.gameObject, path).text = string.Format("{0}({1}{2})", param, format, target);
        }

        void SetBorder(string path)
        {
            Prirerex.Util.FindAndGetComponent<UILabel>(this.gameObject, path).text = "--(--)";
        }
    }

}
