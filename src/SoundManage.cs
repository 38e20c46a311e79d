/*
 * A static audio controller that drives two AudioSources found under the object tagged "Audio":
 * one plays looping background music, the other plays effects. Init must run before any other
 * call. It loads every clip from the Resources folders into two dictionaries keyed by clip name,
 * restores mute and volume through DataHelper, and starts the loading music. Setters change the
 * live source and save the value under the same keys that Init and the is...Enable queries read
 * back.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManage : MonoBehaviour {
	public static AudioSource audioBGM;
	public static AudioSource audioSound;
	public static Dictionary<string, AudioClip> bgmClip = new Dictionary<string, AudioClip>() ;
	public static Dictionary<string, AudioClip> soundClip = new Dictionary<string, AudioClip>() ;
	public static void Init() {
		Transform audioTran = GameObject.FindWithTag("Audio").transform;
		audioBGM = audioTran.Find("BGM").GetComponent<AudioSource>();
		audioSound = audioTran.Find("Sound").GetComponent<AudioSource>();
		AudioClip[] clips = Resources.LoadAll<AudioClip>("Audio/Sound");
		for(int i= 0; i < clips.Length; i++) {
			// The dictionaries are static and never cleared, so Add throws if Init runs a second
			// time or if two clips share a name.
			soundClip.Add(clips[i].name, clips[i]);
		}
		clips = Resources.LoadAll<AudioClip>("Audio/BGM");
		for(int i= 0; i < clips.Length; i++) {
			bgmClip.Add(clips[i].name, clips[i]);
		}
		// A stored 0 means unmuted and any other value means muted. The volumes default to 0.5 and
		// 1.0.
		audioBGM.mute = DataHelper.LoadInt("BGMMute", 0) == 0 ? false : true;
		audioSound.mute = DataHelper.LoadInt("SoundMute", 0) == 0 ? false : true;
		audioBGM.volume = DataHelper.LoadFloat("BGMVolume", 0.5f);
		audioSound.volume = DataHelper.LoadFloat("SoundVolume", 1.0f);
		// Because mode is fixed at 1, only the second branch runs: it reapplies the loaded mute
		// flags, which also writes them back through DataHelper.Save.
		int mode = 1;
		if(mode == 0) {  //震动开
			SetSoundMute(true);
			SetBGMMute(true);
		}
		else if(mode == 1) { //音频
			SetSoundMute(audioSound.mute);
			SetBGMMute(audioBGM.mute);
		}
		
		PlayLoading();
	}

	public static void PlayCompany() {
		// The indexer throws if the named clip was not loaded, whereas the effect methods only log
		// a missing name.
		audioBGM.clip = bgmClip["bg_company"];
		audioBGM.Play();
	}
	
	public static void PlayMain() {
		audioBGM.clip = bgmClip["bgm"];
		audioBGM.Play();
	}
	
	public static void PlayLoading() {
		audioBGM.clip = bgmClip["bg_loading"];
		audioBGM.Play();
	}
	
	public static void PlayGame() {
		Level level = DataScene.CurrentLevel;
		// Boss levels get the boss track. Normal mode and any other mode fall back to the normal
		// track.
		if(level.mode == Level.Mode.Normal){
			audioBGM.clip = bgmClip["bg_game_normal"];
		}
		else if(level.mode == Level.Mode.Boss){
			audioBGM.clip = bgmClip["bg_game_boss"];
		}
		else {
			audioBGM.clip = bgmClip["bg_game_normal"];
		}	
		audioBGM.Play();
	}
	
	public static void PlaySound(string name) {
		if(soundClip.ContainsKey(name)){
      		// PlayOneShot lets a new effect overlap effects that are already playing.
      		audioSound.PlayOneShot(soundClip[name]);
		}
	    else {
	      Debug.Log("no sound clip");
	    }
	}
	
	public static void PlayUISound(string name) {
		
		if(soundClip.ContainsKey(name)){
      		audioSound.PlayOneShot(soundClip[name]);
		}
	    else {
	      	Debug.Log("no sound clip");
	    }
	}
	
	public static void stop() {
		audioBGM.Stop();
	}
	
	public static void pause() {
		if (audioBGM != null) {
			audioBGM.Pause();
		}
	}
	
	public static void resume() {
		if (audioBGM != null) {
			audioBGM.Play();
		}
	}
	
	public static void PlaySlogan(string name) {
		if(soundClip.ContainsKey(name)){
			// Stop cuts any effects still sounding, so the slogan plays alone.
			audioSound.Stop();
      		audioSound.PlayOneShot(soundClip[name]);		
		}
	    else {
	      	Debug.Log("no sound clip");
	    }
	}
	
	public static void SetBGMMute(bool isMute) {
		audioBGM.mute = isMute;
		DataHelper.Save("BGMMute", isMute ? 1 : 0);
	}
	
	public static void SetBGMVolume(float volume) {
		audioBGM.volume = volume;
		DataHelper.Save("BGMVolume", volume);
	}
	
	//暂停播放音乐开关,如果BGM关掉时,在暂停设置是不能会打开的,如果BGM打开了,设置的关闭有效
	public static void SetPauseBGMMute(bool isMute) {
		if(isMute){ //设置静音
			audioBGM.mute = isMute;			
		}
		else { //打开静音
			bool isMuteBGM =  DataHelper.LoadInt("BGMMute", 0) == 0 ? false : true; // 这里只有在bgm关掉时起作用,打开时,设置无效
			if(isMuteBGM == true)
				return ;
			else { //打开bgm时,有效
				audioBGM.mute = isMute;
			}
		}
	}
	
	public static void SetSoundMute(bool isMute) {
		audioSound.mute = isMute;
		DataHelper.Save("SoundMute", isMute ? 1 : 0);
	}
	
	public static void SetSoundVolume(float volume) {
		audioSound.volume = volume;
		DataHelper.Save("SoundVolume", volume);
	}
	
	public static void SetVibrate(bool isEnable) {
		DataHelper.Save("Vibrate", isEnable ? 1 : 0);
	}
	
	public static bool isBGMEnable() {
		return DataHelper.LoadInt("BGMMute", 0) == 0 ? true : false;
	}
	
	public static bool isSoundEnable() {
		return DataHelper.LoadInt("SoundMute", 0) == 0 ? true : false;
	}
	
	public static bool isVibrateEnable() {
		// Vibration is off unless a 1 was saved, while BGM and sound are on by default.
		return DataHelper.LoadInt("Vibrate", 0) == 1 ? true : false;
	}
}
