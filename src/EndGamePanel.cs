/*
 * Runs the end-of-level results panel: ShowMenu pauses play, slides and rotates the panel in over
 * a darkened backdrop, and Update counts the shown score up toward the level score. The count
 * speeds up every ten frames and halts at each star threshold taken from ScoreController, where
 * StarCoroutine plays the star effects and holds the count through the shared bWaitForStar flag
 * while ScoreSoundCoroutine ticks a sound in step. Score and time are drawn as fixed-width rows of
 * digit sprites looked up by character. Touch zones and GetInput set currentSelection, which
 * SetMenuView shows as a tint and MenuAction turns into a scene load after restoring normal time
 * scale.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class EndGamePanel : MonoBehaviour
{
    /// <summary>
    /// GetInput cycles through the numeric values 0 to 2; None is 10 so it matches no menu item and
    /// leaves every sprite untinted.
    /// </summary>
    public enum EMenuSelected
    {
        Repeat = 0,
        MainMenu = 1,
        Next = 2,
        None = 10
    }

    /// <summary>
    /// True while the slide-in tween runs; ShowMenu ignores calls during that time.
    /// </summary>
    bool bMenuInGameTween = false;
    /// <summary>
    /// Set by TweenIn once the slide finishes; from then on Update reapplies the selection tint
    /// each frame.
    /// </summary>
    bool bMenuInGameActive = false;
    public Transform destIn, destOut, panel;

    public Transform graybox;

    public List<AudioClip> boomList;

    public AudioClip scoreClip;

    public Color selectionColor = Color.white;

    /// <summary>
    /// Set by TweenMenu and cleared by Update when score reaches score_to_go; ScoreSoundCoroutine
    /// keeps looping while it is true.
    /// </summary>
    public bool bCalcScore = false;
    bool bWaitForStar = false;
    public int score = 0;
    public int score_to_go = 0;

    /// <summary>
    /// n1 to n3 are the star thresholds read in Start; b1 to b3 mark stars already awarded so each
    /// star plays only once.
    /// </summary>
    int n1, n2, n3;
    bool b1, b2, b3;

    int[] ids;

    /// <summary>
    /// Maps the characters '0' to '9' to the ids of sprites n_0 to n_9, so SetScoreView and
    /// SetTimeView can render a padded number string character by character.
    /// </summary>
    Dictionary<char, int> dict;

    public tk2dSprite s0,s1,s2,s3,s4,s5;
    public tk2dSprite t0,t1,t2,t3,t4;

    public tk2dSprite sMenu, sRepeat, sNext;

    public Transform newrec0;
    public Transform newrec1;

    [System.Serializable]
    public class CMenuItem
    {
        public string name;
        public tk2dSprite sprite;
        public EndGamePanel.EMenuSelected itemType;
    }

    public List<CMenuItem> menu;

    EMenuSelected currentSelection = EMenuSelected.None;
    /// <summary>
    /// The stick must return to the dead zone before GetInput steps the selection again, so holding
    /// it moves only one item.
    /// </summary>
    bool bReleasedX = true;

    void Start()
    {
        graybox.renderer.enabled = false;

        newrec0.renderer.enabled = false;
        newrec1.renderer.enabled = false;

        dict = new Dictionary<char, int>();

        SetMenuView();

        //Получаем значения для очков 

        n1 = ScoreController.Instance().score_1_star;
        n2 = ScoreController.Instance().score_2_star;
        n3 = ScoreController.Instance().score_3_star;


        ids = new int[10];
        for(int i=0;i<10;i++)
        {
            // Ids are looked up in s0's collection and then assigned to all score and time digit
            // sprites.
            ids[i] = s0.GetSpriteIdByName("n_" + i);
            dict.Add(i.ToString()[0], ids[i]);
        }

        touch_zone_menu.onTouchBegin += TouchZoneMenuBegin;
        touch_zone_menu.onTouchEnd += TouchZoneMenuEnd;

        touch_zone_repeat.onTouchBegin += TouchZoneRepeatBegin;
        touch_zone_repeat.onTouchEnd += TouchZoneRepeatEnd;

        touch_zone_next.onTouchBegin += TouchZoneNextBegin;
        touch_zone_next.onTouchEnd += TouchZoneNextEnd;
    }


    #region Touchzones

    void TouchZoneMenuBegin(TouchZone z)
    {
        // Pressing only highlights; the action fires on release.
        currentSelection = EMenuSelected.MainMenu;
        SetMenuView();
        sMenu.color = selectionColor;
    }

    void TouchZoneMenuEnd(TouchZone z)
    {
        // Acts on whatever currentSelection holds at release, then resets it to None so the tint
        // returns to white.
        MenuAction(currentSelection);

        sMenu.color = Color.white;
        currentSelection = EMenuSelected.None;
        SetMenuView();
    }


    void TouchZoneRepeatBegin(TouchZone z)
    {
        currentSelection = EMenuSelected.Repeat;
        SetMenuView();
        sRepeat.color = selectionColor;
    }
    
    void TouchZoneRepeatEnd(TouchZone z)
    {
        MenuAction(currentSelection);

        sRepeat.color = Color.white;
        currentSelection = EMenuSelected.None;
        SetMenuView();
    }

    void TouchZoneNextBegin(TouchZone z)
    {
        currentSelection = EMenuSelected.Next;
        SetMenuView();
        sNext.color = selectionColor;
    }

    void TouchZoneNextEnd(TouchZone z)
    {
        MenuAction(currentSelection);

        sNext.color = Color.white;
        currentSelection = EMenuSelected.None;
        SetMenuView();
    }


    #endregion

    public TouchZone touch_zone_menu;
    public TouchZone touch_zone_repeat;
    public TouchZone touch_zone_next;

    void Update() 
    {
        if(bMenuInGameActive)
        {
            SetMenuView();
        }

        if(bCalcScore)
        {
            if(!bWaitForStar)
            {
                // Score grows by rise*riseFactor per frame and riseFactor rises every tenth frame:
                // frames 1 to 9 add 3 each, frame 10 adds 6, so after ten frames score is 33.
                riseCounter ++;
                if(riseCounter  %10 == 0)
                {
                    riseCounter = 0;
                    riseFactor ++;
                }

                score += rise*riseFactor;
                // Keeps the count from overshooting the level score.
                score = Mathf.Clamp(score, 0, score_to_go);

                // Snaps back to the first threshold crossed and starts its star; the star
                // coroutine sets bWaitForStar so counting pauses until the effect ends.
                if(score>n1 && !b1)
                {
                    score = n1;
                    SetStars(0);
                }

                if(score>n2 && !b2)
                {
                    score = n2;
                    SetStars(1);
                }

                if(score>n3 && !b3)
                {
                    score = n3;
                    SetStars(2);
                }
            }

            SetScoreView(score);

            // Reaching the target ends counting, which also lets ScoreSoundCoroutine exit; the
            // record effect plays only after the full count.
            if(score == score_to_go)
            {
                bCalcScore = false;

                if(bRecord)
                    NewRecord();
            }
        }
    }


    int riseCounter = 0;

    void SetScoreView(int n)
    {
        // Left-pads with zeros to six characters, e.g. 1234 becomes "001234"; only the first six
        // characters are drawn.
        string num = n.ToString();

        for(int i=num.Length;i<6;i++)
        {
            num = "0"+num;
        }

        s0.spriteId = dict[num[0]];
        s1.spriteId = dict[num[1]];
        s2.spriteId = dict[num[2]];
        s3.spriteId = dict[num[3]];
        s4.spriteId = dict[num[4]];
        s5.spriteId = dict[num[5]];
    }
    
    void SetTimeView(float t)
    {
        // Shows hundredths of a second in five digits, e.g. 12.345 becomes 1234 and then "01234";
        // larger values are capped at 99999.
        int n = Mathf.FloorToInt(t*100);

        if(n>99999)
            n = 99999;

        string num = n.ToString();

        for(int i=num.Length;i<5;i++)
        {
            num = "0"+num;
        }

        t0.spriteId = dict[num[0]];
        t1.spriteId = dict[num[1]];
        t2.spriteId = dict[num[2]];
        t3.spriteId = dict[num[3]];
        t4.spriteId = dict[num[4]];
    }

    int rise = 3;
    int riseFactor = 1;

    bool bRecord = false;
    /// <summary>
    /// Entry point at level end; the score counts from its current value toward levelscore, and
    /// negative scores are treated as 0.
    /// </summary>
    public void ShowMenu(float time, int levelscore, bool isRecord)
    {
        if(!bMenuInGameTween)
        {
            LevelController.Pause();

            bRecord = isRecord;
            score_to_go = levelscore;

            if(score_to_go<0)
                score_to_go = 0;

            TweenMenu();

            // The sound loop runs alongside the count and stops when Update clears bCalcScore.
            StartCoroutine(ScoreSoundCoroutine());

            SetTimeView(time);
            
            if(!bMenuInGameActive)
            {
                Screen.showCursor = true;
                currentSelection = EMenuSelected.None;
                SetMenuView();
            }
        }
    }

    void TweenMenu()
    {
        LevelController.Pause();

        bCalcScore = true;

        // All tweens ignore time scale so they run while play is paused; the oncomplete target
        // names TweenIn by string, so renaming that method breaks the callback.
        iTween.MoveTo(panel.gameObject, iTween.Hash("ignoretimescale", true, "position", destIn.position, "time",  0.45f,  "easetype", iTween.EaseType.easeOutBounce, "oncomplete", "TweenIn", "oncompletetarget", gameObject));
	    iTween.RotateTo(panel.gameObject, iTween.Hash("ignoretimescale", true, "rotation", Vector3.zero, "time",  0.45f, "easetype", iTween.EaseType.easeOutElastic));

        graybox.renderer.enabled = true;
	    iTween.FadeTo(graybox.gameObject, iTween.Hash("ignoretimescale", true,"alpha", 0.75f, "time",  0.45f, "easetype", iTween.EaseType.linear));
	    
	    bMenuInGameTween = true;
    } 

    /// <summary>
    /// Called by iTween when the panel reaches destIn, making the panel active and allowing
    /// ShowMenu again.
    /// </summary>
    void TweenIn()    
    {
        bMenuInGameActive = true;
        bMenuInGameTween = false;
    }


    /// <summary>
    /// Tints the one item whose type equals currentSelection and resets the rest; items without a
    /// sprite are skipped.
    /// </summary>
    void SetMenuView()
    {
        foreach(var item in menu)
        {
            if(item.sprite!=null){
                if(item.itemType == currentSelection){
                    item.sprite.color = selectionColor;
                }
                else {
                    item.sprite.color = Color.white;
                }
            }
        }
    }

    void GetInput()
    {
        // Confirm acts on the selection held before this call's stick handling updates it.
        if(Input.GetButtonDown("Attack A") || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
        {
            MenuAction(currentSelection);
        }
        
        if(Input.GetAxisRaw("Horizontal") > 0.3f && bReleasedX)
        {
            // Pushing right steps the index down and left steps it up, each wrapping across 0 and
            // 2.
            i = (int)currentSelection-1;
            if(i<0)
                i = (int)EMenuSelected.Next;
            bReleasedX = false;
        }
        
        if(Input.GetAxisRaw("Horizontal") < -0.3f && bReleasedX)
        {
            i = (int)currentSelection+1;
            if(i>(int)EMenuSelected.Next)
                i = 0;
            bReleasedX = false;
        }

        if(Input.GetAxisRaw("Horizontal") > -0.3f && Input.GetAxisRaw("Horizontal") < 0.3f)
        {
            bReleasedX = true;
        }
        
        // The field i keeps the last index between calls and starts at 2, the Next item.
        currentSelection = (EMenuSelected)i;
    }

    void MenuAction(EMenuSelected type)
    {
        // Time scale is restored to 1 and the physics step reset to 0.02 s before each scene load
        // so the next scene does not start paused; None falls through and does nothing.
        float n = 1;

        switch(type)
        {
            case EMenuSelected.Repeat:
                Time.timeScale = n;
                Time.fixedDeltaTime = 0.02f * Time.timeScale;
                Application.LoadLevel(Application.loadedLevel);
            break;

            case EMenuSelected.Next:
                Time.timeScale = n;
                Time.fixedDeltaTime = 0.02f * Time.timeScale;
                // Level index 14 leads to the comic scene, every other level to the world map.
                if(Application.loadedLevel == 14)
                    Application.LoadLevel("Comics_02");
                else
                    Application.LoadLevel("WorldMap");
            break;
            
            case EMenuSelected.MainMenu:
                Time.timeScale = n;
                Time.fixedDeltaTime = 0.02f * Time.timeScale;
                Application.LoadLevel("Menu");
            break;
        }
    }


    int i = 2;




    public ParticleSystem 
        smoke0, smoke1, smoke2,
        spark0, spark1, spark2;

    public Transform star0, star1, star2;


    /// <summary>
    /// Random.Range with ints excludes the upper bound, so any clip in boomList can be picked; the
    /// list needs at least one clip.
    /// </summary>
    public AudioClip GetRandomClip()
    {
        return boomList[Random.Range(0, boomList.Count)];
    }

    /// <summary>
    /// Only the star whose index matches i and is not yet awarded starts its effect.
    /// </summary>
    public void SetStars(int i)
    {
        if(!b1 && i==0)
        {
            b1 = true;
            StartCoroutine(StarCoroutine(0));
        }
        if(!b2 && i==1)
        {
            b2 = true;
            StartCoroutine(StarCoroutine(1));
        }
        if(!b3 && i==2)
        {
            b3 = true;
            StartCoroutine(StarCoroutine(2));
        }
    }

    int emits = 20;

    /// <summary>
    /// Sets bWaitForStar before its first yield, so the count stops in the same frame the star
    /// starts.
    /// </summary>
    IEnumerator StarCoroutine(int i)
    {
        bWaitForStar = true;

        if(i == 0)
        {
            smoke0.Emit(emits);
            iTween.ScaleTo(star0.gameObject, iTween.Hash("ignoretimescale", true, "scale", Vector3.one, "time", 0.3f));
            star0.renderer.enabled = true;
            SoundController.PlaySFXSound(GetRandomClip());
            // Waits 0.2 s of real time by yielding each frame, which still advances while the game
            // is paused.
            for(float end = Time.realtimeSinceStartup + 0.2f; Time.realtimeSinceStartup < end; ) yield return null;
            spark0.enableEmission = true;
        }


        if(i == 1)
        {
            smoke1.Emit(emits);
            iTween.ScaleTo(star1.gameObject, iTween.Hash("ignoretimescale", true, "scale", Vector3.one, "time", 0.3f));
            star1.renderer.enabled = true;
            SoundController.PlaySFXSound(GetRandomClip());
            for(float end = Time.realtimeSinceStartup + 0.2f; Time.realtimeSinceStartup < end; ) yield return null;
            spark1.enableEmission = true;
        }

        if(i == 2)
        {
            smoke2.Emit(emits);
            iTween.ScaleTo(star2.gameObject, iTween.Hash("ignoretimescale", true, "scale", Vector3.one, "time", 0.3f));
            star2.renderer.enabled = true;
            SoundController.PlaySFXSound(GetRandomClip());
            for(float end = Time.realtimeSinceStartup + 0.2f; Time.realtimeSinceStartup < end; ) yield return null;
            spark2.enableEmission = true;
        }

        // A further second of real time passes before counting resumes.
        for(float end = Time.realtimeSinceStartup + 1f; Time.realtimeSinceStartup < end; ) yield return null;

        bWaitForStar = false;
    }

    IEnumerator ScoreSoundCoroutine()
    {
        while(bCalcScore)
        {
            if(!bWaitForStar)
            {
                SoundController.PlaySFXSound(scoreClip);
                // The tick gap shrinks as the count speeds up: 0.148 s at riseFactor 1, 0.13 s at
                // riseFactor 10.
                for(float end = Time.realtimeSinceStartup + 0.15f-riseFactor*0.002f; Time.realtimeSinceStartup < end; ) yield return null;
            }
            else
            {
                yield return null;
            }

        }
        yield return new WaitForSeconds(0.1f);
    }

    void NewRecord()
    {
        newrec0.renderer.enabled = true;
        newrec1.renderer.enabled = true;

        // Both record markers appear and punch to 1.3 times scale over five seconds.
        iTween.PunchScale(newrec0.gameObject, Vector3.one*1.3f, 5f);
        iTween.PunchScale(newrec1.gameObject, Vector3.one*1.3f, 5f);
    }
}
