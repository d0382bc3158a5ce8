/*
 * Turns a drawn result into wheel spins and a timed reveal for whichever game type
 * UIManager.Instance.gameType selects. StartWheelRotation splits the result string into per-wheel
 * values, sets each spin script's temp and starts its rotation, sets the centre wheel animation,
 * flips wheelAnimToggle and then starts the Highlight coroutine with the same values. Highlight
 * waits fixed delays, reveals the result in stages, updates power mode, the win label and spin
 * history, and throws coins only on a win with powerSpinValue above 1. ShowResultTxt prepares the
 * result label per game type and starts Res or resJJ.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Galnevio
{
    public partial class GameController : MonoBehaviour
    {
        /// <summary>
        /// Entry point for one draw. luckyNo is read as digit characters, and how many depends on
        /// the game type; totalWon, single, doubleW and triple pass unchanged to Highlight and on
        /// to HighlightWonNumber. Substring throws ArgumentOutOfRangeException when luckyNo is
        /// shorter than a branch reads, and int.Parse throws FormatException on a non-digit, so the
        /// caller must send a string of the expected length. A game type with no case falls to
        /// default and nothing happens.
        /// </summary>
        public void StartWheelRotation(string luckyNo, int totalWon, int single, int doubleW, int triple)
        {
            // Runs before any branch, so AudioManager's current sound is stopped before the branch
            // plays wheelSpinSound.
            AudioManager.Instance.StopSound();
            UIManager ins = UIManager.Instance;

            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    GameObject espin0 = ins.game.GetComponent<Game>().spinWheelCtrl;
                    SpinWheelnew sscript0 = ins.game.GetComponent<Game>().spinScriptCS;
                    GameObject espin1 = ins.game.GetComponent<Game>().spinWheelCtrl2;
                    SpinWheelnew sscript1 = ins.game.GetComponent<Game>().spinScriptCS2;
                    GameObject espin2 = ins.game.GetComponent<Game>().spinWheelCtrl3;
                    SpinWheelnew sscript2 = ins.game.GetComponent<Game>().spinScriptCS3;

                    // With no bets placed the status line shows FOR_AMUSE_NO_CASH, but the spin
                    // still goes ahead.
                    if (betCounter == 0)
                    {
                        ins.UpdateStatusMsg(Constants.FOR_AMUSE_NO_CASH);
                    }
                    // Tweens on the wheel are cancelled before new rotations start on it.
                    ins.wheel.GetComponent<Wheel>().CancelTweens();

                    // Three wheels, one digit each: for "472" the outer wheel gets 4, the middle 7
                    // and the inner 2. luckyNo needs at least three digit characters.
                    string luckyOne = luckyNo.Substring(0, 1);
                    int luckyNo0 = int.Parse(luckyOne);
                    luckyOne = luckyNo.Substring(1, 1);
                    int luckyNo1 = int.Parse(luckyOne);
                    luckyOne = luckyNo.Substring(2, 1);
                    int luckyNo2 = int.Parse(luckyOne);

                    AudioManager.Instance.wheelSpinSound.Play();
                    ins.GetResultTxt().text = string.Empty;

                    // Each script's temp holds the same digit that startRotation later receives as
                    // text; the second startRotation argument numbers the wheels 1 to 3.
                    sscript0.temp = luckyNo0;
                    sscript1.temp = luckyNo1;
                    sscript2.temp = luckyNo2;

                    // The result label is filled and hidden by ShowResultTxt before the wheels
                    // begin to turn.
                    ShowResultTxt(luckyNo, totalWon);

                    sscript0.startRotation(luckyNo0.ToString(), 1);
                    sscript1.startRotation(luckyNo1.ToString(), 2);
                    sscript2.startRotation(luckyNo2.ToString(), 3);

                    wheelAnimToggle = !wheelAnimToggle;
                    // playerBonus decides whether the centre wheel plays "wheelinneranimationidle"
                    // during the spin or is stopped.
                    if (playerBonus)
                    {
                        ins.wheel.GetComponent<Wheel>().StartCenterWheelRotation("wheelinneranimationidle");
                    }
                    else
                    {
                        ins.wheel.GetComponent<Wheel>().StopCenterWheelRotation("wheelinneranimationidle");
                    }

                    // The digits go to Highlight as separate strings so it can reveal outer,
                    // middle and inner one after another and then join them back into "472".
                    StartCoroutine(Highlight(luckyNo0.ToString(), luckyNo1.ToString(), luckyNo2.ToString(), totalWon, single, doubleW, triple));
                    break;

                case UIManager.GameType.GameS2W:
                    // Spin-to-win drives only the third wheel of GameSpin.
                    espin2 = ins.game.GetComponent<GameSpin>().spinWheelCtrl3;
                    sscript2 = ins.game.GetComponent<GameSpin>().spinScriptCS3;

                    ins.wheel.GetComponent<WheelSTW>().CancelTweens();

                    // The whole string is parsed as one number, so "12" gives 12 for all three
                    // values; only luckyNo2 drives the wheel, and Highlight receives the same
                    // number three times.
                    luckyOne = luckyNo;
                    luckyNo0 = int.Parse(luckyOne);
                    luckyNo1 = int.Parse(luckyOne);
                    luckyNo2 = int.Parse(luckyOne);

                    AudioManager.Instance.wheelSpinSound.Play();
                    ins.GetResultTxt().text = " ";

                    sscript2.temp = luckyNo2;

                    ShowResultTxt(luckyOne, totalWon);
                    sscript2.startRotation(luckyNo2.ToString(), 3);
                    wheelAnimToggle = !wheelAnimToggle;

                    // Both branches start the same "Idle" state, so playerBonus makes no
                    // difference here, and the centre wheel is touched only when a game object is
                    // present.
                    if (ins.game != null)
                    {
                        if (playerBonus)
                        {
                            ins.wheel.GetComponent<WheelSTW>().StartCenterWheelRotation("Idle");
                        }
                        else
                        {
                            ins.wheel.GetComponent<WheelSTW>().StartCenterWheelRotation("Idle");
                        }
                    }
                    // The draw time label is cleared when the spin starts.
                    UIManager.Instance.UpdateDrawTime(string.Empty);
                    StartCoroutine(Highlight(luckyNo0.ToString(), luckyNo1.ToString(), luckyNo2.ToString(), totalWon, single, doubleW, triple));
                    break;

                case UIManager.GameType.DOUBLE_CHANCE:
                    espin1 = ins.game.GetComponent<GameDC>().spinWheelCtrl2;
                    sscript1 = ins.game.GetComponent<GameDC>().spinScriptCS2;
                    espin2 = ins.game.GetComponent<GameDC>().spinWheelCtrl3;
                    sscript2 = ins.game.GetComponent<GameDC>().spinScriptCS3;

                    // Chip highlights are turned off before the spin.
                    ins.game.GetComponent<GameDC>().EnableChipHighlight(false);
                    ins.wheel.GetComponent<WheelDC>().CancelTweens();
                    if (betCounter == 0)
                    {
                        ins.UpdateStatusMsg(Constants.FOR_AMUSE_NO_CASH);
                    }
                    // The first character feeds both luckyNo0 and luckyNo1, and the second feeds
                    // luckyNo2: for "38" the values are 3, 3 and 8. Only the second and third
                    // wheels spin. luckyNo needs at least two digits.
                    luckyOne = luckyNo.Substring(0, 1);
                    luckyNo0 = int.Parse(luckyOne);

                    luckyOne = luckyNo.Substring(0, 1);

                    luckyNo1 = int.Parse(luckyOne);

                    luckyOne = luckyNo.Substring(1, 1);
                    luckyNo2 = int.Parse(luckyOne);

                    AudioManager.Instance.wheelSpinSound.Play();
                    ins.GetResultTxt().text = " ";

                    sscript1.temp = luckyNo1;
                    sscript2.temp = luckyNo2;
                    ShowResultTxt(luckyNo, totalWon);

                    sscript1.startRotation(luckyNo1.ToString(), 2);
                    sscript2.startRotation(luckyNo2.ToString(), 3);

                    wheelAnimToggle = !wheelAnimToggle;
                    // Both branches start "centreWheelAnim", so playerBonus does not change the
                    // centre wheel here.
                    if (playerBonus)
                    {
                        ins.wheel.GetComponent<WheelDC>().StartCenterWheelRotation("centreWheelAnim");
                    }
                    else
                    {
                        ins.wheel.GetComponent<WheelDC>().StartCenterWheelRotation("centreWheelAnim");
                    }

                    // Highlight joins the three values, so "38" reaches HighlightWonNumber as
                    // "338".
                    StartCoroutine(Highlight(luckyNo0.ToString(), luckyNo1.ToString(), luckyNo2.ToString(), totalWon, single, doubleW, triple));
                    break;

                case UIManager.GameType.GameJJ1:
                    // Joker game: two wheels come from GameJoker, and the tweens cancelled are
                    // UIManager's rather than a wheel's.
                    espin0 = ins.game.GetComponent<GameJoker>().spinWheelCtrl0;
                    sscript0 = ins.game.GetComponent<GameJoker>().spinScriptCS0;

                    espin1 = ins.game.GetComponent<GameJoker>().spinWheelCtrl1;
                    sscript1 = ins.game.GetComponent<GameJoker>().spinScriptCS1;
                    UIManager.Instance.CancelTweens();
                    Debug.Log(luckyNo + " : lucky number");

                    // Two digit positions are read, so luckyNo needs at least two characters.
                    luckyOne = luckyNo.Substring(0, 1);
                    luckyNo0 = int.Parse(luckyOne);
                    luckyOne = luckyNo.Substring(1, 1);
                    luckyNo1 = int.Parse(luckyOne);
                    luckyOne = luckyNo.Substring(1, 1);
                    luckyNo2 = int.Parse(luckyOne);

                    AudioManager.Instance.wheelSpinSound.Play();
                    // The result display is cleared here; resJJ fills it again after Highlight's
                    // delays.
                    ins.UpdateResult(string.Empty);

                    // Folds the first digit into 0 to 2, the same as digit % 3: 7 becomes 1 and 9
                    // becomes 0. The folded value is what the first wheel is sent to.
                    switch (luckyNo0)
                    {
                        case 0:
                        case 3:
                        case 6:
                        case 9:
                            luckyNo0 = 0;
                            break;
                        case 1:
                        case 4:
                        case 7:
                            luckyNo0 = 1;
                            break;
                        case 2:
                        case 5:
                        case 8:
                            luckyNo0 = 2;
                            break;
                    }

                    // Folds the second digit into 0 to 3, the same as digit % 4: 5 becomes 1 and 7
                    // becomes 3.
                    switch (luckyNo1)
                    {
                        case 0:
                        case 4:
                        case 8:
                            luckyNo1 = 0;
                            break;
                        case 1:
                        case 5:
                        case 9:
                            luckyNo1 = 1;
                            break;
                        case 2:
                        case 6:
                            luckyNo1 = 2;
                            break;
                        case 3:
                        case 7:
                            luckyNo1 = 3;
                            break;
                    }

                    // temp keeps the raw digits while startRotation gets the folded ones: for "75"
                    // the temp values are 7 and 5 and both wheels are sent to "1".
                    sscript0.temp = int.Parse(luckyNo.Substring(0, 1));
                    sscript1.temp = int.Parse(luckyNo.Substring(1, 1));
                    sscript0.startRotation(luckyNo0.ToString(), 1);
                    sscript1.startRotation(luckyNo1.ToString(), 2);

                    wheelAnimToggle = !wheelAnimToggle;
                    if (ins.game != null)
                    {
                        // With playerBonus the centre wheel plays "2xAnim", otherwise "idle";
                        // nothing happens without a game object.
                        if (playerBonus)
                        {
                            ins.wheel.GetComponent<WheelJJ>().StartCenterWheelRotation("2xAnim");
                        }
                        else
                        {
                            ins.wheel.GetComponent<WheelJJ>().StartCenterWheelRotation("idle");
                        }
                    }

                    // The full string goes to Highlight as outer with empty middle and inner, so
                    // outer + mid inside Highlight is still the whole result.
                    StartCoroutine(Highlight(luckyNo, string.Empty, string.Empty, totalWon, single, doubleW, triple));
                    break;


                case UIManager.GameType.Game16C:

                    // Same flow as the Joker branch, but with GameJoker16C components and the
                    // WheelJJ centre wheel.
                    espin0 = ins.game.GetComponent<GameJoker16C>().spinWheelCtrl0;
                    sscript0 = ins.game.GetComponent<GameJoker16C>().spinScriptCS0;

                    espin1 = ins.game.GetComponent<GameJoker16C>().spinWheelCtrl1;
                    sscript1 = ins.game.GetComponent<GameJoker16C>().spinScriptCS1;
                    UIManager.Instance.CancelTweens();
                    Debug.Log(luckyNo + " : lucky number");

                    luckyOne = luckyNo.Substring(0, 1);
                            Debug.Log("c1:"+luckyOne);

                    luckyNo0 = int.Parse(luckyOne);
                    luckyOne = luckyNo.Substring(1, 1);
                    luckyNo1 = int.Parse(luckyOne);
                    luckyOne = luckyNo.Substring(1, 1);
                    luckyNo2 = int.Parse(luckyOne);

                    AudioManager.Instance.wheelSpinSound.Play();
                    ins.UpdateResult(string.Empty);

                    // Values 0 to 3 map to themselves and no case covers 4 to 9, so the first
                    // digit reaches the wheel unchanged; only the second digit is folded.
                    switch (luckyNo0)
                    {
                        case 0:
                            luckyNo0 = 0;
                            break;
                        case 1:
                            luckyNo0 = 1;
                            break;
                        case 2:
                            luckyNo0 = 2;
                            break;
                        case 3:
                            luckyNo0 = 3;
                            break;
                    }

                    // The second digit is folded as digit % 4, as in the Joker branch, so "26"
                    // sends both wheels to "2".
                    switch (luckyNo1)
                    {
                        case 0:
                        case 4:
                        case 8:
                            luckyNo1 = 0;
                            break;
                        case 1:
                        case 5:
                        case 9:
                            luckyNo1 = 1;
                            break;
                        case 2:
                        case 6:
                            luckyNo1 = 2;
                            break;
                        case 3:
                        case 7:
                            luckyNo1 = 3;
                            break;
                    }

                    sscript0.temp = int.Parse(luckyNo.Substring(0, 1));
                    sscript1.temp = int.Parse(luckyNo.Substring(1, 1));
                    sscript0.startRotation(luckyNo0.ToString(), 1);
                    sscript1.startRotation(luckyNo1.ToString(), 2);

                    wheelAnimToggle = !wheelAnimToggle;
                    if (ins.game != null)
                    {
                        if (playerBonus)
                        {
                            ins.wheel.GetComponent<WheelJJ>().StartCenterWheelRotation("2xAnim");
                        }
                        else
                        {
                            ins.wheel.GetComponent<WheelJJ>().StartCenterWheelRotation("idle");
                        }
                    }
                    StartCoroutine(Highlight(luckyNo, string.Empty, string.Empty, totalWon, single, doubleW, triple));
                    break;

                // Two wheels come from Game52C in reversed roles: the first spin script gets the
                // tail of luckyNo and the second gets its first character.
                case UIManager.GameType.Game52C:
                    espin0 = ins.game.GetComponent<Game52C>().spinWheelCtrl0;
                    sscript0 = ins.game.GetComponent<Game52C>().spinScriptCS0;

                    espin1 = ins.game.GetComponent<Game52C>().spinWheelCtrl1;
                    sscript1 = ins.game.GetComponent<Game52C>().spinScriptCS1;
                    UIManager.Instance.CancelTweens();
                    Debug.Log(luckyNo + " : lucky number");

                    AudioManager.Instance.wheelSpinSound.Play();
                    ins.UpdateResult(string.Empty);


                    // The tail of the result is one digit for a two-character string, or the last
                    // two characters when the length is 3. For "312", luckyNo2 becomes 12 and
                    // luckyNo0 becomes 3; for "45" they are 5 and 4. A one-character string throws
                    // here.
                    luckyOne = luckyNo.Substring(1, 1);
                    luckyNo2 = int.Parse(luckyOne);

                    if (luckyNo.Length == 3)
                    {
                        luckyOne = luckyNo.Substring(1, 2);
                        luckyNo2 = int.Parse(luckyOne);
                    }

                    luckyOne = luckyNo.Substring(0, 1);
                    luckyNo0 = int.Parse(luckyOne);

                    // sscript0 is sent to luckyNo2 as wheel 1 and sscript1 to luckyNo0 as wheel 2;
                    // unlike the Joker branches, the values are not folded.
                    sscript0.temp = luckyNo2;
                    sscript1.temp = luckyNo0;
                    sscript0.startRotation(luckyNo2.ToString(), 1);
                    sscript1.startRotation(luckyNo0.ToString(), 2);

                    wheelAnimToggle = !wheelAnimToggle;
                    if (ins.game != null)
                    {
                        if (playerBonus)
                        {
                            ins.wheel.GetComponent<Wheel52C>().StartCenterWheelRotation("2xAnim");
                        }
                        else
                        {
                            ins.wheel.GetComponent<Wheel52C>().StartCenterWheelRotation("idle");
                        }
                    }

                    StartCoroutine(Highlight(luckyNo, string.Empty, string.Empty, totalWon, single, doubleW, triple));
                    break;

                // Roulette: "00" is turned into "37" so it can be parsed and used as an index,
                // while "0" stays 0.
                case UIManager.GameType.RT1:
                    string tempv = luckyNo;
                    if (tempv == "00")
                    {
                        tempv = "37";
                    }

                    // GameR's Result label is hidden and emptied for the new spin.
                    UIManager.Instance.game.GetComponent<GameR>().Result.transform.parent.gameObject.SetActive(false);
                    UIManager.Instance.game.GetComponent<GameR>().Result.text = string.Empty;

                    luckyNo1 = int.Parse(tempv);

                    SpinWheelRoulette sscript = ins.game.GetComponent<GameR>().spinScriptCS;
                    // SpinWheelSeq1 receives the original string, so it still sees "00", together
                    // with the win and powerSpinValue.
                    ins.wheel.GetComponent<WheelR1>().SpinWheelSeq1(luckyNo, totalWon, powerSpinValue);
                    AudioManager.Instance.wheelSpinSound.Play();
                    Debug.Log("wheelSpinning");
                    sscript.temp = luckyNo1;
                    // startRotationImmediate gets the same number as temp, for example 37 for
                    // "00".
                    sscript.startRotationImmediate(luckyNo1.ToString(), 1);
                    ins.GetResultTxt().text = " ";
                    // ShowResultTxt gets "37" for a double zero and turns it back into "00" for
                    // display.
                    ShowResultTxt(tempv, totalWon);
                    wheelAnimToggle = !wheelAnimToggle;
                    // Highlight gets the parsed number as text, so "00" reaches it as "37" and a
                    // string such as "05" as "5".
                    StartCoroutine(Highlight(luckyNo1.ToString(), string.Empty, string.Empty, totalWon, single, doubleW, triple));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Coroutine started by StartWheelRotation after the wheels start; each branch reveals the
        /// result in timed stages measured from that start. WaitForSeconds uses scaled time, so
        /// Time.timeScale stretches every delay. game is read once at the start, and coin throws
        /// and some sounds are skipped when it is null. A new spin started during a long final wait
        /// gets its own coroutine running alongside this one.
        /// </summary>
        IEnumerator Highlight(string outer, string mid, string inner, int totalWon, int single, int doubleW, int triple)
        {
            GameObject game = UIManager.Instance.game;

            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    // The outer value appears 5 s after the spin starts, the middle at 6 s and the
                    // inner at 7.6 s, each with the TC stop sound.
                    yield return new WaitForSeconds(5f);

                    UIManager.Instance.highlight.SetActive(true);
                    AudioManager.Instance.PlayEffects(AudioManager.Effects.WHEEL_STOP_TC);
                    UIManager.Instance.highlight.GetComponent<Highlight>().outerHighlight.SetActive(true);
                    UIManager.Instance.highlight.GetComponent<Highlight>().outerHighlight.transform.GetChild(0).GetComponent<Text>().text = outer;
                    yield return new WaitForSeconds(1f);

                    UIManager.Instance.highlight.GetComponent<Highlight>().midHighlight.SetActive(true);
                    AudioManager.Instance.PlayEffects(AudioManager.Effects.WHEEL_STOP_TC);
                    UIManager.Instance.highlight.GetComponent<Highlight>().midHighlight.transform.GetChild(0).GetComponent<Text>().text = mid;

                    // Power mode is updated as the middle value shows, before the final reveal.
                    UIManager.Instance.UpdatePowerModeOnSpin(powerSpinValue, powerSpinMode);
                    yield return new WaitForSeconds(1.6f);

                    UIManager.Instance.highlight.GetComponent<Highlight>().innerHighlight.SetActive(true);
                    AudioManager.Instance.PlayEffects(AudioManager.Effects.WHEEL_STOP_TC);
                    UIManager.Instance.highlight.GetComponent<Highlight>().innerHighlight.transform.GetChild(0).GetComponent<Text>().text = inner;

                    UIManager.Instance.highlight.GetComponent<Highlight>().frame.SetActive(true);
                    // The three parts are joined, so "4", "7" and "2" are checked as "472".
                    UIManager.Instance.HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);

                    UIManager.Instance.highlight.GetComponent<Highlight>().PlayHighlightAnim();

                    // The centre wheel is stopped whenever the game object exists; coins are
                    // thrown only when it exists, something was won and powerSpinValue is above 1.
                    if (game != null)
                    {
                        UIManager.Instance.wheel.GetComponent<Wheel>().StopCenterWheelRotation("wheelinneranimationidle");
                        if (totalWon > 0)
                        {
                            if (powerSpinValue > 1)
                            {
                                game.GetComponent<Game>().wheel.GetComponent<Wheel>().ThrowCoins();
                            }
                        }
                    }

                    UIManager.Instance.EnableWinLabel(true);
                    UIManager.Instance.UpdatePowerModeAfterSpin(powerSpinMode, powerSpinValue);
                    UIManager.Instance.game.GetComponent<Game>().frameSparkle.Play("FrameWin");
                    UIManager.Instance.game.GetComponent<Game>().highSparkle.Play("HighSparkle");
                    ShowSpinHistory();
                    // The highlight animation runs 8 s before it is stopped, about 15.6 s after
                    // the spin started.
                    yield return new WaitForSeconds(8f);
                    UIManager.Instance.highlight.GetComponent<Highlight>().StopHighlightAnim();
                    break;


                case UIManager.GameType.GameS2W:
                    // Spin-to-win shows no staged highlights: power mode updates 6 s after the
                    // start, and HighlightWonNumber runs at 7.6 s with the three equal parts
                    // joined, for example "121212" for 12.
                    yield return new WaitForSeconds(5f);
                    yield return new WaitForSeconds(1f);

                    UIManager.Instance.UpdatePowerModeOnSpin(powerSpinValue, powerSpinMode);
                    yield return new WaitForSeconds(1.6f);
                    UIManager.Instance.HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);

                    if (game != null)
                    {
                        if (totalWon > 0)
                        {
                            if (powerSpinValue > 1)
                            {
                                game.GetComponent<GameSpin>().wheel.GetComponent<WheelSTW>().ThrowCoins();
                            }
                        }
                    }

                    UIManager.Instance.EnableWinLabel(true);
                    UIManager.Instance.UpdatePowerModeAfterSpin(powerSpinMode, powerSpinValue);

                    ShowSpinHistory();

                    yield return new WaitForSeconds(6f);
                    // After 6 more seconds the highlight background and animation are turned off.
                    UIManager.Instance.highlight.GetComponent<HighlightSTW>().HighLightBG.SetActive(false);
                    UIManager.Instance.highlight.GetComponent<HighlightSTW>().StopHighlightAnim();

                    // Looks up a scene object named exactly as the result number and turns off its
                    // Animator and Outline. GameObject.Find returns null when no active object has
                    // that name, and the GetComponent call then throws.
                    GameObject.Find(inner).GetComponent<Animator>().enabled = false;
                    GameObject.Find(inner).GetComponent<Outline>().enabled = false;
                    break;

                case UIManager.GameType.DOUBLE_CHANCE:
                    // Double chance has no outer stage: the highlight appears at 5 s, the middle
                    // value at 6 s and the inner at 7.6 s, and stop sounds play only when the game
                    // object exists.
                    yield return new WaitForSeconds(5f);
                    UIManager.Instance.highlight.SetActive(true);

                    yield return new WaitForSeconds(1f);
                    UIManager.Instance.highlight.GetComponent<Highlight>().midHighlight.SetActive(true);
                    if (game != null)
                    {
                        AudioManager.Instance.PlayEffects(AudioManager.Effects.WHEEL_STOP_DC);

                    }
                    UIManager.Instance.highlight.GetComponent<Highlight>().midHighlight.transform.GetChild(0).GetComponent<Text>().text = mid;
                    UIManager.Instance.UpdatePowerModeOnSpin(powerSpinValue, powerSpinMode);
                    yield return new WaitForSeconds(1.6f);

                    UIManager.Instance.highlight.GetComponent<Highlight>().innerHighlight.SetActive(true);
                    if (game != null)
                    {
                        AudioManager.Instance.PlayEffects(AudioManager.Effects.WHEEL_STOP_DC);
                    }
                    UIManager.Instance.highlight.GetComponent<Highlight>().innerHighlight.transform.GetChild(0).GetComponent<Text>().text = inner;
                    UIManager.Instance.highlight.GetComponent<Highlight>().PlayHighlightAnim();

                    UIManager.Instance.highlight.GetComponent<Highlight>().frame.SetActive(true);
                    // For "38" the joined value is "338", since the first digit is passed as both
                    // outer and mid.
                    UIManager.Instance.HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);

                    if (game != null)
                    {
                        UIManager.Instance.wheel.GetComponent<WheelDC>().StopCenterWheelRotation("wheelinneranimationidle");
                        if (totalWon > 0)
                        {
                            if (powerSpinValue > 1)
                            {
                                game.GetComponent<GameDC>().wheel.GetComponent<WheelDC>().ThrowCoins();
                            }
                        }
                    }

                    UIManager.Instance.EnableWinLabel(true);
                    UIManager.Instance.UpdatePowerModeAfterSpin(powerSpinMode, powerSpinValue);

                    ShowSpinHistory();

                    // The highlight animation stops 8 s after the result is shown.
                    yield return new WaitForSeconds(8f);
                    UIManager.Instance.highlight.GetComponent<Highlight>().StopHighlightAnim();
                    break;

                case UIManager.GameType.GameJJ1:
                    // outer here is the whole result string. Highlight 0 shows it at 3 s, and the
                    // label is filled through ShowResultTxt at 5 s, which waits 3 s more in resJJ.
                    yield return new WaitForSeconds(3f);

                    UIManager.Instance.highlight.SetActive(true);
                    UIManager.Instance.highlight.GetComponent<HighLightJJ>().ShowHighlight(0, outer);
                    yield return new WaitForSeconds(2f);
                    ShowResultTxt(outer + mid, totalWon);
                    // The centre wheel stops at the 5 s mark; then power mode updates and
                    // highlight 1 shows at 6 s.
                    UIManager.Instance.wheel.GetComponent<WheelJJ>().StopCenterWheelRotation("idle");
                    yield return new WaitForSeconds(1f);
                    UIManager.Instance.UpdatePowerModeOnSpin(powerSpinValue, powerSpinMode);
                    // A win calls SwitchSpritePlayWin before the second highlight shows.
                    if (totalWon > 0)
                    {
                        UIManager.Instance.SwitchSpritePlayWin(true);
                    }
                    UIManager.Instance.highlight.GetComponent<HighLightJJ>().ShowHighlight(1, outer);

                    yield return new WaitForSeconds(1.6f);
                    // GameJoker's Result object is shown at 7.6 s.
                    UIManager.Instance.game.GetComponent<GameJoker>().Result.gameObject.SetActive(true);

                    // In this game type the highlight animation plays only when powerSpinValue is
                    // above 1.
                    if (powerSpinValue > 1)
                    {
                        UIManager.Instance.highlight.GetComponent<HighLightJJ>().PlayHighlightAnim();
                    }

                    UIManager.Instance.HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);

                    if (game != null)
                    {
                        if (totalWon > 0)
                        {
                            if (powerSpinValue > 1)
                            {
                                game.GetComponent<GameJoker>().wheel.GetComponent<WheelJJ>().ThrowCoins();
                            }
                        }
                    }
                    // The score animation runs only on a win. The win label is enabled either way,
                    // and no later step in this branch stops the highlight.
                    if (totalWon > 0)
                    {
                        UIManager.Instance.game.GetComponent<GameJoker>().EnableScoreAnim();
                    }
                    UIManager.Instance.EnableWinLabel(true);
                    UIManager.Instance.UpdatePowerModeAfterSpin(powerSpinMode, powerSpinValue);

                    ShowSpinHistory();

                    break;



                case UIManager.GameType.Game16C:
                    // Like the Joker branch, but the highlight object is deactivated rather than
                    // activated, and the two highlight indexes are shown in the opposite order, 1
                    // then 0.
                    yield return new WaitForSeconds(3f);

                    UIManager.Instance.highlight.SetActive(false);
                    UIManager.Instance.highlight.GetComponent<HighLightJJ>().ShowHighlight(1, outer);
                    yield return new WaitForSeconds(2f);
                    ShowResultTxt(outer + mid, totalWon);

                    UIManager.Instance.wheel.GetComponent<WheelJJ>().StopCenterWheelRotation("idle");
                    yield return new WaitForSeconds(1f);
                    UIManager.Instance.UpdatePowerModeOnSpin(powerSpinValue, powerSpinMode);
                    if (totalWon > 0)
                    {
                        UIManager.Instance.SwitchSpritePlayWin(true);
                    }
                    UIManager.Instance.highlight.GetComponent<HighLightJJ>().ShowHighlight(0, outer);

                    yield return new WaitForSeconds(1.6f);
                    UIManager.Instance.game.GetComponent<GameJoker16C>().Result.gameObject.SetActive(true);

                    // The frame and animation always play here; the background plays only on a
                    // win.
                    UIManager.Instance.highlight.GetComponent<HighLightJJ>().frame.SetActive(true);
                    UIManager.Instance.highlight.GetComponent<HighLightJJ>().PlayHighlightAnim();

                    if (totalWon > 0)
                        UIManager.Instance.highlight.GetComponent<HighLightJJ>().HighLightBG.SetActive(true);

                    UIManager.Instance.HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);

                    if (game != null)
                    {
                        if (totalWon > 0)
                        {
                            if (powerSpinValue > 1)
                            {
                                game.GetComponent<GameJoker16C>().wheel.GetComponent<WheelJJ>().ThrowCoins();
                            }
                        }
                    }
                    if (totalWon > 0)
                    {
                        UIManager.Instance.game.GetComponent<GameJoker16C>().EnableScoreAnim();
                    }
                    UIManager.Instance.EnableWinLabel(true);
                    UIManager.Instance.UpdatePowerModeAfterSpin(powerSpinMode, powerSpinValue);
                    ShowSpinHistory();
                    break;


                case UIManager.GameType.Game52C:
                    // Same timing as the 16C branch. The highlight gets outer + mid, which equals
                    // the full result because mid is empty.
                    yield return new WaitForSeconds(3f);

                    UIManager.Instance.highlight.SetActive(false);
                    UIManager.Instance.highlight.GetComponent<HighLightJJ>().ShowHighlight(1, outer + mid);
                    yield return new WaitForSeconds(2f);
                    ShowResultTxt(outer + mid, totalWon);

                    UIManager.Instance.wheel.GetComponent<Wheel52C>().StopCenterWheelRotation("idle");
                    yield return new WaitForSeconds(1f);
                    UIManager.Instance.UpdatePowerModeOnSpin(powerSpinValue, powerSpinMode);
                    if (totalWon > 0)
                    {
                        UIManager.Instance.SwitchSpritePlayWin(true);
                    }
                    UIManager.Instance.highlight.GetComponent<HighLightJJ>().ShowHighlight(0, outer + mid);

                    yield return new WaitForSeconds(1.6f);
                    UIManager.Instance.game.GetComponent<Game52C>().Result.gameObject.SetActive(true);

                    UIManager.Instance.highlight.GetComponent<HighLightJJ>().PlayHighlightAnim();

                    if (totalWon > 0)
                        UIManager.Instance.highlight.GetComponent<HighLightJJ>().HighLightBG.SetActive(true);

                    UIManager.Instance.HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);

                    if (game != null)
                    {
                        if (totalWon > 0)
                        {
                            if (powerSpinValue > 1)
                            {
                                game.GetComponent<Game52C>().wheel.GetComponent<Wheel52C>().ThrowCoins();
                            }
                        }
                    }
                    if (totalWon > 0)
                    {
                        UIManager.Instance.game.GetComponent<Game52C>().EnableScoreAnim();
                    }
                    UIManager.Instance.EnableWinLabel(true);
                    UIManager.Instance.UpdatePowerModeAfterSpin(powerSpinMode, powerSpinValue);
                    ShowSpinHistory();
                    break;

                case UIManager.GameType.RT1:
                    // Roulette waits 3 s to update power mode and 6 s more before
                    // HighlightWonNumber, which receives only outer, "37" for a double zero.
                    yield return new WaitForSeconds(3f);

                    UIManager.Instance.UpdatePowerModeOnSpin(powerSpinValue, powerSpinMode);
                    yield return new WaitForSeconds(6f);
                    UIManager.Instance.HighlightWonNumber(outer, totalWon, single, doubleW, triple);

                    // winTxt and the win label are set only when something was won.
                    if (totalWon > 0)
                    {
                        UIManager.Instance.winTxt.text = totalWon.ToString();
                        UIManager.Instance.EnableWinLabel(true);
                    }
                    UIManager.Instance.UpdatePowerModeAfterSpin(powerSpinMode, powerSpinValue);

                    ShowSpinHistory();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Prepares the result label for the current game type and hands the display timing to a
        /// coroutine; the label is hidden while its text is set. The card-style types skip the
        /// label and use resJJ instead.
        /// </summary>
        private void ShowResultTxt(string number, int totalWin)
        {
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:

                    // The label is hidden while the new number is written and the win label is
                    // hidden, before Res takes over with the number and the win.
                    UIManager.Instance.GetResultTxt().gameObject.SetActive(false);
                    UIManager.Instance.GetResultTxt().text = number;

                    UIManager.Instance.EnableWinLabel(false);
                    StartCoroutine(Res(number, totalWin));
                    break;

                case UIManager.GameType.GameS2W:
                    UIManager.Instance.GetResultTxt().gameObject.SetActive(false);
                    // Spin-to-win also hides the wheel's power spin image and leaves the win label
                    // as it is.
                    UIManager.Instance.wheel.GetComponent<WheelSTW>().powerSpinImg.gameObject.SetActive(false);
                    UIManager.Instance.GetResultTxt().text = number;
                    StartCoroutine(Res(number, totalWin));
                    break;

                case UIManager.GameType.DOUBLE_CHANCE:
                    UIManager.Instance.GetResultTxt().gameObject.SetActive(false);
                    UIManager.Instance.GetResultTxt().text = number;

                    UIManager.Instance.EnableWinLabel(false);
                    StartCoroutine(Res(number, totalWin));
                    break;

                // All three card-style types share resJJ, which shows the number after a 3 s
                // delay.
                case UIManager.GameType.GameJJ1:
                    StartCoroutine(resJJ(number));
                    break;
                case UIManager.GameType.Game16C:
                case UIManager.GameType.Game52C:
                    StartCoroutine(resJJ(number));
                    break;

                case UIManager.GameType.RT1:
                    // The sprite is picked before "37" is turned back into "00", so winImages is
                    // indexed up to 37 and a double zero uses entry 37.
                    UIManager.Instance.game.GetComponent<GameR>().winNumberI.sprite = UIManager.Instance.game.GetComponent<GameR>().winImages[int.Parse(number)];
                    if (number == "37")
                    {
                        Debug.Log("37");
                        number = "00";
                    }

                    // The colour comes from the black and red ID lists, compared as exact strings;
                    // a number in neither list keeps the colour left by the previous call.
                    for (int i = 0; i < UIManager.Instance.game.GetComponent<GameR>().blackButtonID.Length; i++)
                    {
                        if (number == UIManager.Instance.game.GetComponent<GameR>().blackButtonID[i])
                        {
                            UIManager.Instance.GetResultTxt().color = Color.black;
                        }
                    }
                    for (int i = 0; i < UIManager.Instance.game.GetComponent<GameR>().redButtonID.Length; i++)
                    {
                        if (number == UIManager.Instance.game.GetComponent<GameR>().redButtonID[i])
                        {
                            UIManager.Instance.GetResultTxt().color = Color.red;
                        }
                    }
                    // Zero and double zero are forced to green after the list checks, overriding
                    // either list.
                    if (number == "0" || number == "00" || number == "37")
                    {
                        UIManager.Instance.GetResultTxt().color = Color.green;
                    }

                    // The label is hidden and filled with the display form ("00" rather than
                    // "37"), the win label is hidden, and then Res gets the display form and the
                    // win.
                    UIManager.Instance.GetResultTxt().gameObject.SetActive(false);
                    UIManager.Instance.GetResultTxt().text = number;

                    UIManager.Instance.EnableWinLabel(false);
                    StartCoroutine(Res(number, totalWin));
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Waits 3 s, then resets the in-play chips to "0" and writes the number to the result
        /// display; with Highlight's delays this lands about 8 s after the spin starts.
        /// </summary>
        IEnumerator resJJ(string number)
        {
            yield return new WaitForSeconds(3f);
            UIManager.Instance.UpdateInPlayChips("0");
            UIManager.Instance.UpdateResult(number);
        }
    }
}
