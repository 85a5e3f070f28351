/*
 * Tracks and draws a regenerating stock of hearts, one per sprite in heart. The count and the time
 * the current heart began recovering are kept in PlayerPrefs. ResetHeart spends hearts, and Init
 * credits one heart per full recoverTime since that stamp and advances the stamp to keep partial
 * progress. Update checks the count periodically, fills the next sprite by elapsed fraction and
 * shows a resurrection countdown while the dead hero has no hearts.
 */
using UnityEngine;
using System;

public class HeroHeart : MonoBehaviour
{
    public UILabel resurgeLabel;
    public UILabel lbResurge;
    public UILabel lbResurgeCostD;
    public UISprite[] heart;
    /// <summary>
    /// Holds the hearts available, from 0 to heart.Length, and mirrors the HeartNum key.
    /// </summary>
    int heartNum;

    /// <summary>
    /// Caches the recovery start stamp; Update reads only the day through second fields.
    /// </summary>
    int lastYear;
    int lastMonth;
    int lastDay;
    int lastHour;
    int lastMinute;
    int lastSecond;

    // 回复时间
    int recoverTime = 1800;

    /// <summary>
    /// Seconds until Update next checks; it starts at one and then resets to two.
    /// </summary>
    float cdGap = 1f;

    public void StartData()
    {
        Init();
        InitLbText();
    }

    void InitLbText()
    {
        lbResurge.text= "复 活";
        lbResurgeCostD.text = "30";
    }

    /// <summary>
    /// Returns false with no change when fewer than heartNumDis hearts remain. Spending from a full
    /// stock stamps the current time, because no recovery clock runs while the stock is full.
    /// </summary>
    public bool ResetHeart(int heartNumDis)
    {
        if (heartNum - heartNumDis >= 0)
        {
            if (heartNum == heart.Length)
            {
                DateTime dt = DateTime.Now;
                PlayerPrefs.SetInt("HeartYear", dt.Year);
                PlayerPrefs.SetInt("HeartMonth", dt.Month);
                PlayerPrefs.SetInt("HeartDay", dt.Day);
                PlayerPrefs.SetInt("HeartHour", dt.Hour);
                PlayerPrefs.SetInt("HeartMinute", dt.Minute);
                PlayerPrefs.SetInt("HeartSecond", dt.Second);

                lastYear = PlayerPrefs.GetInt("HeartYear");
                lastMonth = PlayerPrefs.GetInt("HeartMonth");
                lastDay = PlayerPrefs.GetInt("HeartDay");
                lastHour = PlayerPrefs.GetInt("HeartHour");
                lastMinute = PlayerPrefs.GetInt("HeartMinute");
                lastSecond = PlayerPrefs.GetInt("HeartSecond");
            }
            // Init then reloads the new count and redraws the sprites.
            heartNum -= heartNumDis;
            PlayerPrefs.SetInt("HeartNum", heartNum);
            Init();
            return true;
        }

        return false;
    }

    void Init()
    {
        // With no saved count, the stock starts full.
        heartNum = PlayerPrefs.GetInt("HeartNum", heart.Length);

        int year = PlayerPrefs.GetInt("HeartYear", 0);
        int month = PlayerPrefs.GetInt("HeartMonth", 0);
        int day = PlayerPrefs.GetInt("HeartDay", 0);
        int hour = PlayerPrefs.GetInt("HeartHour", 0);
        int minute = PlayerPrefs.GetInt("HeartMinute", 0);
        int second = PlayerPrefs.GetInt("HeartSecond", 0);

        if (heartNum < heart.Length)
        {
            DateTime dt = DateTime.Now;
            DateTime last = new DateTime(year, month, day, hour, minute, second);

            int gapTime = (int)(dt - last).TotalSeconds;

            // When enough time has passed to refill every missing heart, the stock fills;
            // otherwise one heart is added per full recoverTime. Example: with 5 sprites, 2 hearts
            // and 4000 s elapsed, the 5400 s needed to fill is not reached, so 4000/1800 gives 2
            // hearts.
            int addHeartNum = 0;
            // 资源刚加满
            if (gapTime >= (heart.Length - heartNum) * recoverTime)
            {
                addHeartNum = heart.Length;
            }
            else
            {
                addHeartNum = gapTime / recoverTime;
            }

            if (addHeartNum > 0)
            {
                
                heartNum += addHeartNum;
                // In the example, heartNum becomes 4 and the stamp moves to last plus 3600 s,
                // which keeps the 400 s already served toward the fifth heart; once full, the
                // stamp is the current time.
                heartNum = heartNum > heart.Length?heart.Length:heartNum;
                // 未补满时保留已回复的进度
                if (heartNum < heart.Length) dt = last.AddSeconds(addHeartNum * recoverTime);

                PlayerPrefs.SetInt("HeartNum", heartNum);
                PlayerPrefs.SetInt("HeartYear", dt.Year);
                PlayerPrefs.SetInt("HeartMonth", dt.Month);
                PlayerPrefs.SetInt("HeartDay", dt.Day);
                PlayerPrefs.SetInt("HeartHour", dt.Hour);
                PlayerPrefs.SetInt("HeartMinute", dt.Minute);
                PlayerPrefs.SetInt("HeartSecond", dt.Second);
            }

            // 设置补满进度条
            for (int i = 0; i < heart.Length; i++)
            {
                if (i < heartNum)
                {
                    heart[i].fillAmount = 1f;
                }
                else
                {
                    heart[i].fillAmount = 0f;
                }
            }

            // While the stock is short, Update counts from the saved stamp; once it is full, the
            // cached time fields are zeroed.
            if (heartNum < heart.Length)
            {
                lastDay = PlayerPrefs.GetInt("HeartDay");
                lastHour = PlayerPrefs.GetInt("HeartHour");
                lastMinute = PlayerPrefs.GetInt("HeartMinute");
                lastSecond = PlayerPrefs.GetInt("HeartSecond");
            }
            else
            {
                lastHour = 0;
                lastMinute = 0;
                lastSecond = 0;
            }
            
        }
        else
        {
            // 补满进度条
            for (int i = 0; i < heart.Length; i++)
            {
                if (i < heartNum)
                {
                    heart[i].fillAmount = 1f;
                }
                else
                {
                    heart[i].fillAmount = 0f;
                }
            }
        }
    }

    void Update()
    {
        // This limits the recovery check to once every two seconds after the first second.
        if (cdGap > 0)
        {
            cdGap -= Time.deltaTime;
            return;
        }
        cdGap = 2f;
        if (heartNum < heart.Length)
        {
            DateTime dt = DateTime.Now;
            // Elapsed seconds are summed from the day, hour, minute and second differences against
            // the cached stamp.
            int gapTime = (dt.Day - lastDay) * 24 * 3600 + (dt.Hour - lastHour) * 3600 + (dt.Minute - lastMinute) * 60 + (dt.Second - lastSecond);

            if (gapTime > recoverTime)
            {
                // After a full period, Init credits the heart and moves the stamp.
                Init();
            }
            else
            {
                // Partially fills the first empty sprite; for example, 900 s of 1800 draws it half
                // full.
                float gapFloatTime = (float)gapTime / recoverTime;
                heart[heartNum].fillAmount = gapFloatTime;
                if (heartNum <= 0 && HeroScript.instance.isDie)
                {
                    resurgeLabel.gameObject.SetActive(true);
                    // Remaining time is shown as zero-padded mm:ss. For example, 1255 s elapsed
                    // leaves 545 s, shown as 09:05.
                    int gapMinute = (recoverTime - gapTime) / 60;
                    int gapSecond = (recoverTime - gapTime) % 60;

                    resurgeLabel.text = ((gapMinute >= 10) ? gapMinute + "" : "0" + gapMinute) + ":" + ((gapSecond >= 10) ? gapSecond + "" : "0" + gapSecond);
                }
                else  resurgeLabel.gameObject.SetActive(false);
            }
        }

    }
}
