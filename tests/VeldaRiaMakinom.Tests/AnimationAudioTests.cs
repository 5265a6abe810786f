/*
 * Tests that build one-schematic projects, run them on a new game object through an auto machine,
 * then step the engine loop frame by frame and assert on the Animator, Animation, Renderer,
 * AudioSource, PlayableDirector, audio mixer and Maki.Audio state the nodes leave behind. Most
 * tests go through Run, which starts the game, registers Unity assets on the project, adds the
 * machine and runs one frame. Tests that need to prepare components before the machine starts
 * (material, legacy clip) build the project themselves. The frame counts are chosen to land a
 * check before and after a node's wait or fade.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Playables;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using Xunit;

namespace VeldaRiaMakinom.Tests
{
	/// <summary>
	/// Animation and audio nodes run by an auto machine on the object they change. The engine
	/// stand-in plays nothing (it holds only the playing state), so the tests check what the nodes set.
	/// </summary>
	public class AnimationAudioTests
	{
		/// <summary>
		/// Starts the game with the schematic (and further assets), registers the engine assets on
		/// the project, and runs the schematic on a new object with the components.
		/// </summary>
		private static GameObject Run(BaseSchematicNode[] nodes, UnityEngine.Object[] engineAssets, string[] assets, params Type[] components)
		{
			// The schematic asset text and any extra asset texts are joined into one project
			// string, so the assets passed in must already be complete serialized entries as built
			// by TestGame.Asset.
			MakinomProjectAsset project = TestGame.Start(TestGame.Project("",
				TestGame.SchematicAsset("schematic", nodes) + string.Join("", assets)));
			// Unity objects such as clips and mixers are added after the project starts but before
			// any frame runs, so they are listed when the schematic first resolves them.
			project.assets.AddRange(engineAssets);
			GameObject user = new GameObject("User", components);
			// Setting isStart makes the machine start by itself, so no interaction or trigger call
			// is needed to run the schematic.
			TestGame.Machine<AutoMachineComponent>(user, "schematic").settings.startSetting.isStart = true;
			// This single frame runs the schematic up to its first node that waits. Tests that
			// wait further call EngineLoop.RunFrames themselves.
			EngineLoop.RunFrame();
			return user;
		}

		private static GameObject Run(BaseSchematicNode node, params Type[] components)
		{
			// Shortcut for a single node with no extra Unity objects or serialized assets.
			return Run(new BaseSchematicNode[] { node }, new UnityEngine.Object[0], new string[0], components);
		}

		/// <summary>A reference to a data asset of the project by its GUID, as the project data holds it.</summary>
		private static void Select<T>(AssetSelection<T> selection, string guid) where T : MakinomAsset
		{
			// The selection reads only the guid key here, so the guid must match the one given to
			// TestGame.Asset for the same asset.
			DataObject data = new DataObject();
			data.Set("guid", guid);
			selection.SetData(data);
		}

		private static AudioClip Clip(string name)
		{
			// 44100 samples at 44100 Hz on one channel give a one-second clip that is not
			// streamed.
			return AudioClip.Create(name, 44100, 1, 44100, false);
		}

		[Fact]
		public void AnimationTemplatePlaysItsStateAndWaitsForItsDuration()
		{
			AnimationTemplate template = new AnimationTemplate();
			template.system = AnimationSystem.Mecanim;
			template.stateName = "Jump";
			template.stopStateName = "Idle";
			// The play node waits these 0.5 seconds before the stop node runs, which switches the
			// Animator to the stop state Idle.
			template.duration = 0.5f;
			AnimationTemplateNode play = new AnimationTemplateNode();
			Select(play.template, "jump");
			play.wait = true;
			AnimationTemplateNode stop = new AnimationTemplateNode();
			Select(stop.template, "jump");
			stop.play = false;

			Animator animator = Run(new BaseSchematicNode[] { play, stop }, new UnityEngine.Object[0],
				new string[] { TestGame.Asset("VeldaRia.Makinom.AnimationTemplateAsset", "jump", template) },
				typeof(Animator)).GetComponent<Animator>();

			// After 20 frames the wait is still running, so the state is Jump. Twenty frames more
			// pass the 0.5 seconds and the state is Idle.
			EngineLoop.RunFrames(20);
			Assert.Equal(Animator.StringToHash("Jump"), animator.GetCurrentAnimatorStateInfo(0).shortNameHash);
			EngineLoop.RunFrames(20);
			Assert.Equal(Animator.StringToHash("Idle"), animator.GetCurrentAnimatorStateInfo(0).shortNameHash);
		}

		[Fact]
		public void ChangeColorFadesTheMaterialOverOneSecond()
		{
			ChangeColorNode node = new ChangeColorNode();
			node.fadeType = FadeType.Fade;
			node.fadeSettings = new SchematicFadeColorSettings();
			// Fading from white (1,1,1) to red (1,0,0) keeps red at 1 while green drops from 1 to
			// 0, so halfway through the one-second fade green is about 0.5.
			node.fadeSettings.time = new FloatValue<SchematicObjectSelection>(1);
			node.fadeSettings.endColor = Color.red;
			Material material = new Material((Shader)null);
			material.color = Color.white;

			TestGame.Start(TestGame.Project("", TestGame.SchematicAsset("fade", node)));
			GameObject user = new GameObject("User");
			user.AddComponent<SpriteRenderer>().sharedMaterials = new Material[] { material };
			TestGame.Machine<AutoMachineComponent>(user, "fade").settings.startSetting.isStart = true;
			Renderer renderer = user.GetComponent<SpriteRenderer>();

			// Thirty-one frames put the fade near its middle. The 40 frames after that pass the
			// end, where the color is exactly red.
			EngineLoop.RunFrames(31);
			Color half = renderer.sharedMaterials[0].color;
			Assert.Equal(1f, half.r, 2);
			Assert.Equal(0.5f, half.g, 1);
			EngineLoop.RunFrames(40);
			Assert.Equal(Color.red, renderer.sharedMaterials[0].color);
		}

		[Fact]
		public void PlayLegacyAnimationPlaysAtItsSpeedAndWaitsForIt()
		{
			PlayLegacyAnimationNode play = new PlayLegacyAnimationNode();
			play.legacy.name = new StringValue<SchematicObjectSelection>("walk");
			play.legacy.playType = LegacyAnimationPlayMode.Play;
			play.legacy.setSpeed = true;
			// The clip is one second long, so at speed 2 the play node's wait lasts about 0.5
			// seconds.
			play.legacy.speed = new FloatValue<SchematicObjectSelection>(2);
			play.wait = true;
			PlayLegacyAnimationNode stop = new PlayLegacyAnimationNode();
			// The second node has only the name set and is expected to stop the animation once the
			// first node's wait ends.
			stop.legacy.name = new StringValue<SchematicObjectSelection>("walk");

			TestGame.Start(TestGame.Project("", TestGame.SchematicAsset("walk", play, stop)));
			GameObject user = new GameObject("User");
			Animation animation = user.AddComponent<Animation>();
			AnimationClip clip = new AnimationClip();
			clip.length = 1;
			animation.AddClip(clip, "walk");
			TestGame.Machine<AutoMachineComponent>(user, "walk").settings.startSetting.isStart = true;

			EngineLoop.RunFrames(20);
			Assert.True(animation["walk"].enabled);
			Assert.Equal(2f, animation["walk"].speed);
			EngineLoop.RunFrames(20);
			// Forty frames in total pass the half-second wait, so the stop node has run and the
			// state is disabled.
			Assert.False(animation["walk"].enabled);
		}

		[Fact]
		public void IsAnimationPlayingSucceedsAfterPlayLegacyAnimation()
		{
			PlayLegacyAnimationNode play = new PlayLegacyAnimationNode();
			play.legacy.name = new StringValue<SchematicObjectSelection>("walk");
			play.legacy.playType = LegacyAnimationPlayMode.Play;
			LegacyIsAnimationPlayingNode check = new LegacyIsAnimationPlayingNode();
			check.name = new StringValue<SchematicObjectSelection>("walk");
			UnityConsoleNode print = new UnityConsoleNode();
			// Keeps the schematic name out of the printed text so the log check can match the
			// plain message.
			print.addSchematicName = false;
			print.text = new TextContent("walk is playing");

			TestGame.Start(TestGame.Project("", TestGame.SchematicAsset("walk", play, check, print)));
			GameObject user = new GameObject("User");
			user.AddComponent<Animation>().AddClip(new AnimationClip(), "walk");
			TestGame.Machine<AutoMachineComponent>(user, "walk").settings.startSetting.isStart = true;
			EngineLoop.RunFrame();

			// The print node only runs if the check node finds walk playing after the play node,
			// so the message in the log shows the check succeeded.
			Assert.Contains("walk is playing", TestGame.Log);
		}

		[Fact]
		public void PlayMecanimAnimationSetsTheStateAndParameters()
		{
			PlayMecanimAnimationNode node = new PlayMecanimAnimationNode();
			node.playMode = MecanimPlayMode.Play;
			node.name = "Run";
			SchematicMecanimParameter run = new SchematicMecanimParameter();
			// The run parameter keeps its default type and sets its bool value. Only speed is
			// switched to Float.
			run.name = "run";
			run.boolValue = new BoolValue<SchematicObjectSelection>(true);
			SchematicMecanimParameter speed = new SchematicMecanimParameter();
			speed.name = "speed";
			speed.type = SchematicMecanimParameter.ParameterType.Float;
			speed.floatValue = new FloatValue<SchematicObjectSelection>(2.5f);
			node.parameter = new SchematicMecanimParameter[] { run, speed };

			// The whole schematic runs in the single frame inside Run, so the state and both
			// parameters are already set when the assertions read them.
			Animator animator = Run(node, typeof(Animator)).GetComponent<Animator>();

			Assert.Equal(Animator.StringToHash("Run"), animator.GetCurrentAnimatorStateInfo(0).shortNameHash);
			Assert.True(animator.GetBool("run"));
			Assert.Equal(2.5f, animator.GetFloat("speed"));
		}

		[Fact]
		public void PlayableDirectorNodesPlayAndSetTheTime()
		{
			ChangePlayableDirectorTimeNode time = new ChangePlayableDirectorTimeNode();
			time.value = new FloatValue<SchematicObjectSelection>(2);

			// The state node is used with its defaults, which the test expects to start playback.
			// The time node then moves the playhead to 2.
			PlayableDirector director = Run(new BaseSchematicNode[] { new ChangePlayableDirectorStateNode(), time },
				new UnityEngine.Object[0], new string[0], typeof(PlayableDirector)).GetComponent<PlayableDirector>();

			Assert.Equal(PlayState.Playing, director.state);
			Assert.Equal(2.0, director.time);
		}

		[Fact]
		public void PauseAudioListenersPausesTheListeners()
		{
			// Runs on an object with no components, because pausing listeners is global through
			// AudioListener.pause.
			Run(new PauseAudioListenersNode() { pause = new BoolValue<SchematicObjectSelection>(true) });

			Assert.True(AudioListener.pause);
		}

		[Fact]
		public void PlaySoundChannelPlaysTheClipAtTheChannelTimesSoundVolume()
		{
			PlaySoundChannelNode play = new PlaySoundChannelNode();
			play.channel = 2;
			play.audioClip.clip.StoredAsset = Clip("Hit");
			play.audio.setVolume = true;
			play.audio.volume = 0.5f;
			ChangeSoundVolumeNode volume = new ChangeSoundVolumeNode();
			volume.volume = new FloatValue<SchematicObjectSelection>(0.5f);

			// The clip is registered as an engine asset so the node's stored reference to it
			// resolves in the project.
			Run(new BaseSchematicNode[] { play, volume }, new UnityEngine.Object[] { play.audioClip.clip.StoredAsset }, new string[0]);

			AudioSource source = Maki.Audio.GetSoundChannel(2).Source;
			Assert.Equal("Hit", source.clip.name);
			Assert.Equal(0.5f, Maki.Audio.SoundVolume);
			// The source plays at the channel volume times the sound volume: 0.5 × 0.5 = 0.25.
			Assert.Equal(0.25f, source.volume, 4);
		}

		[Fact]
		public void StopSoundWithPausePausesThePlayingSoundAndPlaysItAgain()
		{
			PlaySoundNode play = new PlaySoundNode();
			play.audioClip.clip.StoredAsset = Clip("Hit");
			StopSoundNode pause = new StopSoundNode();
			pause.pause = true;
			WaitNode wait = new WaitNode();
			wait.time = new FloatValue<SchematicObjectSelection>(0.5f);
			StopSoundNode resume = new StopSoundNode();
			// A second stop with pause set is expected to play the paused sound again once the
			// half-second wait ends.
			resume.pause = true;

			AudioSource source = Run(new BaseSchematicNode[] { play, pause, wait, resume },
				new UnityEngine.Object[] { play.audioClip.clip.StoredAsset }, new string[0], typeof(AudioSource)).GetComponent<AudioSource>();

			Assert.Equal("Hit", source.clip.name);
			// Right after Run the first stop has paused the sound and the wait is still running.
			Assert.False(source.isPlaying);
			EngineLoop.RunFrames(40);
			Assert.True(source.isPlaying);
		}

		[Fact]
		public void AudioLowPassFilterIsAddedWithItsCutoff()
		{
			AudioLowPassFilterNode node = new AudioLowPassFilterNode();
			node.setCutoffFrequency = true;
			node.cutoffFrequency = new FloatValue<SchematicObjectSelection>(800);

			// The object starts with only an AudioSource, so a found filter shows the node added
			// it.
			AudioLowPassFilter filter = Run(node, typeof(AudioSource)).GetComponent<AudioLowPassFilter>();

			Assert.NotNull(filter);
			Assert.Equal(800f, filter.cutoffFrequency);
		}

		[Fact]
		public void AudioMixerChangeFloatSetsTheParameter()
		{
			AudioMixer mixer = new AudioMixer();
			mixer.name = "Main";
			AudioMixerChangeFloatNode node = new AudioMixerChangeFloatNode();
			node.audioMixer.mixer.StoredAsset = mixer;
			node.name = new StringValue<SchematicObjectSelection>("Vol");
			// Mixer parameters are in decibels, so -10 is a plain level value.
			node.value = new FloatValue<SchematicObjectSelection>(-10);

			Run(new BaseSchematicNode[] { node }, new UnityEngine.Object[] { mixer }, new string[0]);

			float value;
			// GetFloat returns true only if the mixer has a parameter named Vol.
			Assert.True(mixer.GetFloat("Vol", out value));
			Assert.Equal(-10f, value);
		}

		[Fact]
		public void ChangeMusicFadesTheClipInOnItsChannel()
		{
			AudioClip theme = Clip("Theme");
			MusicClipSetting setting = new MusicClipSetting();
			setting.name = "Theme";
			setting.clip.StoredAsset = theme;
			ChangeMusicNode node = new ChangeMusicNode();
			// Fade is turned on with the node's default fade settings. The checks below expect the
			// volume to be about halfway after 29 frames.
			Select(node.music.musicClip, "theme");
			node.music.fade = true;

			Run(new BaseSchematicNode[] { node }, new UnityEngine.Object[] { theme },
				new string[] { TestGame.Asset("VeldaRia.Makinom.MusicClipAsset", "theme", setting) });

			MusicChannel channel = Maki.Audio.GetMusicChannel(0);
			Assert.Equal("Theme", channel.Current.name);
			// The clip may be placed on either of the channel's two sources, so the test picks
			// whichever one holds the theme.
			AudioSource source = channel.SourceA.Source1.clip == theme ? channel.SourceA.Source1 : channel.SourceB.Source1;
			Assert.Same(theme, source.clip);
			EngineLoop.RunFrames(29);
			Assert.Equal(0.5f, source.volume, 1);
			EngineLoop.RunFrames(40);
			// Forty further frames pass the end of the fade, so the volume has reached full 1.
			Assert.Equal(1f, source.volume);
			Assert.True(Maki.Audio.IsPlayingMusic());
		}

		[Fact]
		public void StoredMusicPlaysAgainFromItsTimeAndTheCutClipIsSilent()
		{
			AudioClip theme = Clip("Theme");
			AudioClip calm = Clip("Calm");
			ChangeMusicNode playTheme = new ChangeMusicNode();
			Select(playTheme.music.musicClip, "theme");
			ChangePlaybackPositionNode position = new ChangePlaybackPositionNode();
			position.value = new FloatValue<SchematicObjectSelection>(0.5f);
			StoreMusicNode store = new StoreMusicNode();
			store.storedID = 3;
			ChangeMusicNode playCalm = new ChangeMusicNode();
			Select(playCalm.music.musicClip, "calm");
			ChangeMusicNode playStored = new ChangeMusicNode();
			// PlayStored plays again the music kept under ID 3 by the store node, at the 0.5
			// second position saved then.
			playStored.music.type = PlayMusic.PlayType.PlayStored;
			playStored.music.storedID = 3;

			Run(new BaseSchematicNode[] { playTheme, position, store, playCalm, playStored },
				new UnityEngine.Object[] { theme, calm },
				new string[] { MusicClip("theme", theme), MusicClip("calm", calm) });

			MusicChannel channel = Maki.Audio.GetMusicChannel(0);
			Assert.Equal("Theme", channel.Current.name);
			Assert.Equal(0.5f, channel.Time, 3);
			// The source whose Clip is null is taken as the one left from the cut Calm music. Its
			// AudioSource still holds the clip at volume 0.
			MusicSource cut = channel.SourceA.Clip == null ? channel.SourceA : channel.SourceB;
			Assert.Same(calm, cut.Source1.clip);
			Assert.Equal(0f, cut.Source1.volume);
		}

		private static string MusicClip(string guid, AudioClip clip)
		{
			// Builds a serialized music clip asset whose name matches the clip, so
			// channel.Current.name can be compared with the clip name.
			MusicClipSetting setting = new MusicClipSetting();
			setting.name = clip.name;
			setting.clip.StoredAsset = clip;
			return TestGame.Asset("VeldaRia.Makinom.MusicClipAsset", guid, setting);
		}
	}
}
