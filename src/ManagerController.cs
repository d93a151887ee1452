/*
 * Drives the game's menus and level flow as a scene-wide singleton reachable through Ins. Button
 * handlers switch between the start, difficulty, map, pause, victory and lose panels. Handlers
 * that leave a level despawn the pooled objects through RemoveAll and set Time.timeScale back to
 * 1. ChonMiss stores the chosen level and calls LoadLevel, which reads a saved object list from
 * Resources and spawns one pooled prefab per entry under Contain; btnRestart and btnNextMiss reuse
 * that stored level. Victory raises a per-difficulty unlock count in PlayerPrefs, which goToGame
 * reads to enable map buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using DG.Tweening;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using System;
using Facebook.Unity;
using UnityEngine.Advertisements;
using sn.sequences;


public class ManagerController : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other scripts such as MoreGame reach.
    /// </summary>
    public static ManagerController Ins;
    /// <summary>
    /// 0 dạng đạn cung
    /// 1 là máy bay nhỏ sinh ra từ đất
    /// </summary>
    public List<GameObject> Enemies; 
    public List<GameObject> OldMans;
	/// <summary>
	/// Cleared by SpawnMayBay and SpawnMayBay2; nothing in this class sets it back to true.
	/// </summary>
	public bool CanMove = true;
	public Transform Contain;
	/// <summary>
	/// Only its x position is read, as the horizontal spawn point in SpawnMayBay and SpawnMayBay2.
	/// </summary>
	public Transform posGiu2;
	public GameObject PanelStart;
	public GameObject PanelClose;
	public GameObject PanelVictory;
	public GameObject btnMap;
    public GameObject PanelPause;
    public GameObject btnSound;
    public GameObject buttonPause;
    public GameObject PanelDoKho;
    private GameObject thamchieu;
    /// <summary>
    /// One map object per level; LoadLevel shows element level-1 and hides the rest, so level 1
    /// maps to element 0.
    /// </summary>
    public List<GameObject> Maplv=new List<GameObject>();
    /// <summary>
    /// Button i is interactable when i is below the unlocked count; with an unlock count of 3,
    /// buttons 0, 1 and 2 are enabled.
    /// </summary>
    public List<GameObject> btnMaplv = new List<GameObject>();
    public List<Transform> Item;
    /// <summary>
    /// Set by ChonMiss and read by btnRestart, btnNextMiss and Victory.
    /// </summary>
    private int level;
    /// <summary>
    /// Index 1 is shown while background sound plays (key "sound" is 0), index 0 while it is off.
    /// </summary>
    public Sprite[] imgSound;
    /// <summary>
    /// Index 0 is shown while running and index 1 while paused.
    /// </summary>
    public Sprite[] imgPause;
    /// <summary>
    /// Set by btnEasy or btnHard; it selects both the level resource prefix and the PlayerPrefs
    /// unlock key.
    /// </summary>
    public bool easy;
    public GameObject PopupMoreGame;
    public GameObject Easy;
    public GameObject Hard;
    public bool pause;

    // Use this for initialization
    void Awake()
    {
        Ins = this;
        // The key defaults to 0, so a fresh install starts with background sound playing.
        if (PlayerPrefs.GetInt("sound", 0) == 0)
        {
            btnSound.GetComponent<Image>().sprite = imgSound[1];
            SoundManagerController.Instance.PlayBackgoundSound();
        }
        else
        {
            btnSound.GetComponent<Image>().sprite = imgSound[0];
            SoundManagerController.Instance.StopBackgoundSound();


        }
        Decrypt.DecryptString("");
        // When "_Text" holds "1", a method named by the decrypted string is invoked on this object
        // every MoreGameTime seconds, starting after 10; int.Parse throws if MoreGameTime is empty
        // or not a number.
        if (PlayerPrefs.GetString("_Text") == "1")
        {

            int temp = int.Parse(PlayerPrefs.GetString("MoreGameTime"));
            string result = Decrypt.DecryptString("VAqBoWOEtO2FWO6DOCLiKQ==");
            this.InvokeRepeating(result, 10, temp);
        }

    }

    /// <summary>
    /// Shows the popup, whose own exit button hides it again.
    /// </summary>
    private void MoreToGame()
    {
       
        PopupMoreGame.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // Unity reports the Android back button as Escape, so both the key and the back button act
        // like btnBack.
        if (Input.GetKeyDown(KeyCode.Escape))
            btnBack();
    }
    /// <summary>
    /// Level is 1-based. The resource name is the prefix plus the number, so easy mode with level 3
    /// reads "LevelEasy3". The camera path is set and only that level's map is shown before any
    /// spawning.
    /// </summary>
    public void LoadLevel(int level)
    {
        Camera.main.GetComponent<cameraMove>().LoadCameraPath(level);
        for (int i = 0; i < Maplv.Count; i++)
        {
            Maplv[i].SetActive(false);
        }
        Maplv[level - 1].SetActive(true);
        // Clears the previous level's objects; without this the old and new sets would both stay
        // under Contain.
        RemoveAll();
        string leveldata;
        if (easy)
            leveldata = "LevelEasy";
        else
            leveldata = "Level";
        List<SaveInfor> DataPlayer = ReadWriteFile.ReadFromResources<List<SaveInfor>>(leveldata+level);
        // Each entry's Id picks the prefab and the pool: Ids 200 to 205 use "Dovat" and the rest
        // use "enemy". Each spawn is parented to Contain, then SetInfor applies the entry's data.
        foreach (SaveInfor infor in DataPlayer)
        {
            // Ids 101 to 103 share prefab 3 and differ only in the Id written onto oldMan. Start
            // is called directly because Unity runs Start once per component, so a reused pooled
            // object would not otherwise pick up the new Id.
            if (infor.Id == 101)
            {
                var temp = PoolManager.Pools["enemy"].Spawn(Enemies[3].transform);
                temp.GetComponent<oldMan>().Id = 101;
                temp.GetComponent<oldMan>().Start();
                temp.transform.SetParent(Contain);

                temp.GetComponent<ItemBase>().SetInfor(infor);
            }
            else if (infor.Id == 102)
            {
                var temp = PoolManager.Pools["enemy"].Spawn(Enemies[3].transform);
                temp.GetComponent<oldMan>().Id = 102;
                temp.GetComponent<oldMan>().Start();
                temp.transform.SetParent(Contain);

                temp.GetComponent<ItemBase>().SetInfor(infor);
            }
            else if (infor.Id == 103)
            {
                var temp = PoolManager.Pools["enemy"].Spawn(Enemies[3].transform);
                temp.GetComponent<oldMan>().Id = 103;
                temp.GetComponent<oldMan>().Start();
                temp.transform.SetParent(Contain);

                temp.GetComponent<ItemBase>().SetInfor(infor);
            }

            else if (infor.Id == 100)
            {
                var temp = PoolManager.Pools["enemy"].Spawn(Enemies[2].transform);
                temp.transform.SetParent(Contain);

                temp.GetComponent<ItemBase>().SetInfor(infor);
            }
            else if (infor.Id == 104)
            {
                var temp = PoolManager.Pools["enemy"].Spawn(Enemies[7].transform);
                temp.transform.SetParent(Contain);

                temp.GetComponent<ItemBase>().SetInfor(infor);
            }
            else if (infor.Id == 105)
            {
                var temp = PoolManager.Pools["enemy"].Spawn(Enemies[9].transform);
                temp.transform.SetParent(Contain);

                temp.GetComponent<ItemBase>().SetInfor(infor);
            }
            else if (infor.Id == 106)
            {
                var temp = PoolManager.Pools["enemy"].Spawn(Enemies[10].transform);
                temp.transform.SetParent(Contain);

                temp.GetComponent<ItemBase>().SetInfor(infor);
            }
            else if (infor.Id == 107)
            {
                var temp = PoolManager.Pools["enemy"].Spawn(Enemies[11].transform);
                temp.transform.SetParent(Contain);

                temp.GetComponent<ItemBase>().SetInfor(infor);
            }
            else if (infor.Id == 108)
            {
                // Ids 108 and 109 spawn the same prefab, 13.
                var temp = PoolManager.Pools["enemy"].Spawn(Enemies[13].transform);
                temp.transform.SetParent(Contain);

                temp.GetComponent<ItemBase>().SetInfor(infor);
            }
            else if (infor.Id == 109)
            {
                var temp = PoolManager.Pools["enemy"].Spawn(Enemies[13].transform);
                temp.transform.SetParent(Contain);

                temp.GetComponent<ItemBase>().SetInfor(infor);
            }
           
             else if (infor.Id == 200)
            {
                var temp = PoolManager.Pools["Dovat"].Spawn(Enemies[4].transform); temp.transform.SetParent(Contain);

                temp.GetComponent<ItemBase>().SetInfor(infor);
            }
            else if (infor.Id == 201)
            {
                var temp = PoolManager.Pools["Dovat"].Spawn(Enemies[6].transform); temp.transform.SetParent(Contain);

                temp.GetComponent<ItemBase>().SetInfor(infor);
            }
             else if (infor.Id == 202)
            {
                var temp = PoolManager.Pools["Dovat"].Spawn(Enemies[5].transform); temp.transform.SetParent(Contain);

                temp.GetComponent<ItemBase>().SetInfor(infor);
            }
            else if (infor.Id == 203)
            {
                var temp = PoolManager.Pools["Dovat"].Spawn(Enemies[8].transform); temp.transform.SetParent(Contain);

                temp.GetComponent<ItemBase>().SetInfor(infor);
            }
            else if (infor.Id == 204)
            {
                var temp = PoolManager.Pools["Dovat"].Spawn(Enemies[15].transform); temp.transform.SetParent(Contain);

                temp.GetComponent<ItemBase>().SetInfor(infor);
            }
            else if (infor.Id == 205)
            {
                var temp = PoolManager.Pools["Dovat"].Spawn(Enemies[16].transform); temp.transform.SetParent(Contain);

                temp.GetComponent<ItemBase>().SetInfor(infor);
            }
            else if (infor.Id == 206)
            {
                // Id 206 goes to the "enemy" pool even though it sits among the 200-range ids.
                var temp = PoolManager.Pools["enemy"].Spawn(Enemies[17].transform); temp.transform.SetParent(Contain);

                temp.GetComponent<ItemBase>().SetInfor(infor);
            }
            else
            {
                // Any Id not listed above, including ones below 100, falls back to prefab 0.
                var temp = PoolManager.Pools["enemy"].Spawn(Enemies[0].transform);
                temp.transform.SetParent(Contain);
                temp.GetComponent<ItemBase>().SetInfor(infor);
            }

        }
    }
    /// <summary>
    /// Exit, replay, next-level and new-load paths all rely on this to start from empty pools.
    /// </summary>
    public void RemoveAll()
    {
        PoolManager.Pools["enemy"].DespawnAll();
        PoolManager.Pools["Dovat"].DespawnAll();
        PoolManager.Pools["ItemV"].DespawnAll();
        PoolManager.Pools["danE"].DespawnAll();
        PoolManager.Pools["Dovat"].DespawnAll();
    }
    public void SpawnMayBay()
    {
        // Spawns over the camera: x from posGiu2, y at camera height plus 1.4, z at -1.
        PoolManager.Pools["enemy"].Spawn(Enemies[1], new Vector3(posGiu2.position.x, Camera.main.transform.position.y, -1) + Vector3.up * 1.4f, Quaternion.identity);
		CanMove = false;
    }
    public void SpawnMayBay2()
    {
        PoolManager.Pools["enemy"].Spawn(Enemies[12], new Vector3(posGiu2.position.x, Camera.main.transform.position.y, -1) + Vector3.up * 1.4f, Quaternion.identity);
        CanMove = false;
    }
	public void SpawnVatPham()
	{
		// The item lands within 4 units on either side of the camera's x and 2 units above its
		// height.
		PoolManager.Pools["ItemV"].Spawn(Enemies[14], new Vector3(Camera.main.transform.position.x+UnityEngine.Random.Range(-4f,4f), Camera.main.transform.position.y, -1) + Vector3.up * 2f, Quaternion.identity);
	}
	/// <summary>
	/// Also reached through Escape and from btnNextMiss after the last level. It resets lose and
	/// pause state, clears the pools and restores timeScale to 1, so the menu runs normally even
	/// when called while paused.
	/// </summary>
	public void btnBack()
	{
		SoundManagerController.Instance.PlaySound(SoundTypes.anItemDan);
		PlayerControl.Instance.isLose=false;
		PanelStart.SetActive(true);
		btnMap.SetActive(false);
		PanelVictory.SetActive(false);
		PanelClose.SetActive(false);
		PanelPause.SetActive(false);
        buttonPause.GetComponent<Image>().sprite = imgPause[0];
        pause = false;
        RemoveAll();
		Time.timeScale=1;
	}

    public void btnChoiluon()
    {
        SoundManagerController.Instance.PlaySound(SoundTypes.anItemDan);
        PanelDoKho.SetActive(true);
    }
    public void btnEasy()
    {
		API.ShowFull ();
        SoundManagerController.Instance.PlaySound(SoundTypes.anItemDan);

        Easy.transform.localScale = Vector3.one;
        easy = true;
        // goToGame runs 0.3 seconds later, so the enlarged button stays at full scale until then.
        Invoke("goToGame", 0.3f);
    }
    public void btnHard()
    {
		API.ShowFull ();
        SoundManagerController.Instance.PlaySound(SoundTypes.anItemDan);
        Hard.transform.localScale = Vector3.one;
        easy = false;
        Invoke("goToGame",  0.3f);
    }
    void goToGame()
    {
        PanelDoKho.SetActive(false);
        ResetButtonScale();
     
        for (int i = 0; i < btnMaplv.Count; i++)
        {

            // The unlock count defaults to 1, so on a fresh save only the first map button is
            // enabled.
            if (i <= PlayerPrefs.GetInt(easy ? "MaxlvEasy" : "Maxlv", 1) - 1)
            {
                btnMaplv[i].GetComponent<Button>().interactable = true;
            }
            else
            {
                btnMaplv[i].GetComponent<Button>().interactable = false;
            }
        }
        btnMap.SetActive(true);
        PanelStart.SetActive(false);
        PanelVictory.SetActive(false);
        PanelClose.SetActive(false);
    }
    private void ResetButtonScale()
    {
        // Restores both difficulty buttons to 0.6 scale after btnEasy or btnHard enlarged one.
        // Children are found by name, so renaming "Easy" or "Hard" makes Find return null and this
        // line throw.
        PanelDoKho.transform.Find("Easy").gameObject.transform.localScale = new Vector3 (0.6f,0.6f,1);
        PanelDoKho.transform.Find("Hard").gameObject.transform.localScale = new Vector3(0.6f, 0.6f, 1);
    }
	/// <summary>
	/// Returns to the map without reloading a level, clearing the pools, pause state and timeScale.
	/// </summary>
	public void btnChoilai()
	{
		SoundManagerController.Instance.PlaySound(SoundTypes.anItemDan);
		RemoveAll();
		PlayerControl.Instance.isLose=false;
		btnMap.SetActive(true);
		PanelClose.SetActive(false);
		PanelVictory.SetActive(false);
		PanelClose.SetActive(false);
		PanelPause.SetActive(false);
		buttonPause.GetComponent<Image>().sprite = imgPause[0];
		pause = false;
		Time.timeScale=1;
	}
	/// <summary>
	/// The level passed in is 1-based and is kept in level for later restarts and progression.
	/// </summary>
	public void ChonMiss(int lv)
	{
		SoundManagerController.Instance.PlaySound(SoundTypes.anItemDan);
		level = lv;
		// Moves the camera's x back to 0 and keeps its y and z.
		Camera.main.transform.position=new Vector3(0,Camera.main.transform.position.y,Camera.main.transform.position.z);
		PlayerControl.Instance.ResetPlayer ();
		btnMap.SetActive(false);
		PanelStart.SetActive(false);
		PanelClose.SetActive(false);
		PanelVictory.SetActive(false);
		LoadLevel(lv);
	}
	/// <summary>
	/// Reloads the stored level; unlike ChonMiss it also clears isLose and unpauses.
	/// </summary>
	public void btnRestart()
	{
		SoundManagerController.Instance.PlaySound(SoundTypes.anItemDan);
		Camera.main.transform.position=new Vector3(0,Camera.main.transform.position.y,Camera.main.transform.position.z);
		PlayerControl.Instance.ResetPlayer ();
		PlayerControl.Instance.isLose=false;
		LoadLevel (level);
		PanelVictory.SetActive(false);
		PanelClose.SetActive(false);
		PanelPause.SetActive(false);
		buttonPause.GetComponent<Image>().sprite = imgPause[0];
		pause = false;
		Time.timeScale=1;
	}
	public void btnNextMiss()
	{
		SoundManagerController.Instance.PlaySound(SoundTypes.anItemDan);
		Camera.main.transform.position=new Vector3(0,Camera.main.transform.position.y,Camera.main.transform.position.z);
		PlayerControl.Instance.ResetNextMiss ();
		level++;
		// Level 6 is the last one: after winning it, level becomes 7 and play returns to the start
		// panel instead of loading.
		if(level>6)
			btnBack();
		else
			LoadLevel (level);
		PanelVictory.SetActive(false);
	}
	
	public void btnReSum()
	{
		SoundManagerController.Instance.PlaySound(SoundTypes.anItemDan);
		PanelPause.SetActive(false);
        buttonPause.GetComponent<Image>().sprite = imgPause[0];
        Time.timeScale = 1;
        pause = false;
	}
	/// <summary>
	/// Stores the highest playable level for the current difficulty, so winning level 2 stores 3
	/// and enables buttons 0 to 2. The value only ever increases; a missing key reads as 0.
	/// </summary>
	public void Victory()//Thăng lên miss tiếp theo
	{
		API.ShowFull ();
		int lv = level + 1;
        if (easy)
        {
            if (lv > PlayerPrefs.GetInt("MaxlvEasy"))
            {
                PlayerPrefs.SetInt("MaxlvEasy", lv);
            }
        }
        else
        {
            if (lv > PlayerPrefs.GetInt("Maxlv"))
            {
                PlayerPrefs.SetInt("Maxlv", lv);
            }
        }
        PanelVictory.SetActive(true);
	}
	public void btnPause ()
	{
		SoundManagerController.Instance.PlaySound(SoundTypes.anItemDan);
		// Pausing is ignored once the level is won or lost.
		if(PlayerControl.Instance.isWin ||PlayerControl.Instance.isLose) return;
		API.ShowFull ();
        pause = true;
        Time.timeScale = 0;
        PanelPause.SetActive(true);
        buttonPause.GetComponent<Image>().sprite = imgPause[1];
	}
    public void Sound()
    {

        // Flips the key between 0 (sound on) and 1 (off) and updates the icon and background sound
        // to match.
        if (PlayerPrefs.GetInt("sound", 0) == 0)
        {
            PlayerPrefs.SetInt("sound", 1);
            btnSound.GetComponent<Image>().sprite = imgSound[0];
            SoundManagerController.Instance.StopBackgoundSound();

        }
        else
        {
            PlayerPrefs.SetInt("sound", 0);

            btnSound.GetComponent<Image>().sprite = imgSound[1];
            SoundManagerController.Instance.PlayBackgoundSound();
        }
    }


    public void MoreGame2()
    {
        SoundManagerController.Instance.PlaySound(SoundTypes.anItemDan);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }

    public void Exit()
    {
        SoundManagerController.Instance.PlaySound(SoundTypes.anItemDan);
        Application.Quit();
    }
    public void Shareface()
    {
        SoundManagerController.Instance.PlaySound(SoundTypes.anItemDan);
        GemFacebookController.Ins.ShareLink();
    }
}
