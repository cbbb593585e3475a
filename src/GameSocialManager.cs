/*
 * Routes sign-in, leaderboard, achievement and score calls to the GoogleGPGManager singleton,
 * passing each argument through unchanged. Initialize stores four button references, hides the
 * Game Center pair and gives only the Google pair to GoogleGPGManager.Initialize. Achievement
 * unlocks for level play come from two values held in GameSetting: max_level and starCount. The
 * enums are the shared vocabulary that GameCenterManager and GoogleGPGManager take in their
 * signatures.
 */
using UnityEngine;

public class GameSocialManager : Singleton<GameSocialManager> {

    public enum LeaderboardType
    {
        all,freeplay,level
    }

    public enum AchievementType
    {
        clear10,get_30star, clear50, get_150star, get_250star, clear100
    }

    public GameObject googleLoginButton;
    public GameObject googleLogoutButton;

    public GameObject gamecenterLoginButton;
    public GameObject gamecenterLogoutButton;

    bool isInited = false;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Initialize(GameObject googleLogin, GameObject googleLogout, GameObject gamecenterlogin, GameObject gamecenterlogout)
    {
        googleLoginButton = googleLogin;
        googleLogoutButton = googleLogout;

        gamecenterLoginButton = gamecenterlogin;
        gamecenterLogoutButton = gamecenterlogout;

        // Each Game Center button is null-checked on its own, so either may be missing. Any that
        // are present are deactivated.
        if (gamecenterLoginButton != null)
            gamecenterLoginButton.SetActive(false);
        if (gamecenterLogoutButton != null)
            gamecenterLogoutButton.SetActive(false);

        GoogleGPGManager.Instance.Initialize(googleLoginButton, googleLogoutButton);
    }

    //리더보드 보여주기
    public void ShowLeaderboard(LeaderboardType leaderboardType)
    {
        // The type goes through unchanged, including the all value, so GoogleGPGManager decides
        // what each value shows.
        GoogleGPGManager.Instance.ShowLeaderboard(leaderboardType);
    }
    //업적 보여주기
    public void ShowAchievement()
    {
        GoogleGPGManager.Instance.ShowAchievement();
    }

    //점수 제출하기
    public void SubmitScore(LeaderboardType leaderboardType, long score)
    {
        GoogleGPGManager.Instance.SubmitScore(leaderboardType, score);
    }

    public void UnlockAchivement(AchievementType achievementType)
    {
        GoogleGPGManager.Instance.UnlockAchivement(achievementType);
    }

    //  로그인
    public void Login()
    {
        GoogleGPGManager.Instance.Login();
    }

    public void LoginOut()
    {
        GoogleGPGManager.Instance.LoginOut();
    }
    //로그인 유무 확인
    public bool IsLoggedIn()
    {
        // Sign-in state is read from GoogleGPGManager, so this manager keeps no login flag of its
        // own.
        return GoogleGPGManager.Instance.IsLoggendIn();
    }

    public void UpdateAchievementFreePlay(int score)
    {
    }

    /// <summary>
    /// Sends at most one level achievement and at most one star achievement per call, always the
    /// highest threshold reached. For example, max_level 60 unlocks clear50 but not clear10. Lower
    /// ones are sent only by calls made while the value was still below the next threshold.
    /// </summary>
    public void UpdateAchievmentLevelPlay()
    {
        if(GameSetting.max_level>=100)
        {
            GoogleGPGManager.Instance.UnlockAchivement(AchievementType.clear100);
        }else
        if (GameSetting.max_level >= 50)
        {
            GoogleGPGManager.Instance.UnlockAchivement(AchievementType.clear50);
        }
        else if (GameSetting.max_level >= 10)
        {
            GoogleGPGManager.Instance.UnlockAchivement(AchievementType.clear10);
        }

        // The star checks run on their own, after the level checks. With starCount 200,
        // get_150star is sent and neither get_30star nor get_250star.
        if (GameSetting.starCount >= 250)
        {
            GoogleGPGManager.Instance.UnlockAchivement(AchievementType.get_250star);
        }
        else
        if (GameSetting.starCount >= 150)
        {
            GoogleGPGManager.Instance.UnlockAchivement(AchievementType.get_150star);
        }
        else if (GameSetting.starCount >= 30)
        {
            GoogleGPGManager.Instance.UnlockAchivement(AchievementType.get_30star);
        }
    }
}
