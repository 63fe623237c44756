/*
 * Drives a baby's face texture through a MaterialPropertyBlock on its SkinnedMeshRenderer, so the
 * shared face material itself is never edited. When the playing animation has emotion data,
 * textures loaded per animation are switched in as the animation's time passes through configured
 * frame ranges; otherwise a blink sprite plays every four to eight seconds. ResetSmr must supply a
 * renderer before Update does anything, SetEmotionData is called whenever the animation changes,
 * and Update runs once per frame. Each face write sets _MainTex, _SizeXY and _Index together, and
 * the default face uses size 1 and index 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Baby
{
    //表情播放
    public class BabyEmotionCtrl
    {
        #region 变量

        private const string StrMainTex = "_MainTex";
        private const string StrSize = "_SizeXY";
        private const string StrIndex = "_Index";
        private const string ZhaYanBBabyName = "bbaby_allbody_zhayan";
        private const string ZhaYanGBabyName = "gbaby_allbody_zhayan";

        private const string ZhaYanBChildName = "child_face_18000_zhayan";
        private const string ZhaYanGChildName = "child_face_38000_zhayan";

        private BabyEmotionData curEmotionData = null;
        //表情数据信息
        private SkinnedMeshRenderer curFaceSmr = null;
        //当前面部模型renderer
        private JallaRa.BabyInfo.Stage stage = JallaRa.BabyInfo.Stage.Baby;
        //Stage 分娃之后小宝 大宝 拟人化
        private AnimationState curAnimState = null;
        //当前动作播放状态

        private MaterialPropertyBlock mFaceBlocks = new MaterialPropertyBlock();
        //渲染Texture属性
        private ClientData.Sex_Type sexType = ClientData.Sex_Type.Male;

        private bool isUseEmotion = false;
        //该动作是否有表情
        private bool isDefaultFace = false;
        //当前表情是否为用户设置之外的表情

        private Dictionary<string, BabyEmotionData> dicEmotion = new Dictionary<string, BabyEmotionData>();

        private Texture defaultTex = null;

        /// <summary>
        /// Animation last passed to SetEmotionData; load callbacks compare against it so a texture
        /// set that finishes after the animation changed is ignored.
        /// </summary>
        private string curAnimName = string.Empty;

        private Common.MainImageAssetItem eyeBlinkAsset = null;

        private bool imageLoadFinished = false;

        /// <summary>
        /// Face frames are counted at 30 per second, of animation time for emotions and of real
        /// time for blinks.
        /// </summary>
        private const float AnimSpeed = 30;
        private float frame = 0;
        private float eyeKeyRatio = 5;
        //眨一下眨眼的持续时间;
        private int maxEyeBlinkCount = 4;
        //眨眼总帧数;
        private bool isPlayEyeBlink = false;
        private bool isInWait = false;

        /// <summary>
        /// Time.time at which the current blink started; blinkRandom holds the time the next blink
        /// may begin and starts at 0, so the first Update without an emotion blinks at once.
        /// </summary>
        private float lastBlinkTime = 0;
        private float blinkRandom = 0;
        private int nowEyeBlinkIndex = 0;
        private int tempIndex = 0;
        #endregion

        public BabyEmotionCtrl( ClientData.Sex_Type _sex, JallaRa.BabyInfo.Stage _stage )
        {
            sexType = _sex;
            stage = _stage;

            string tempBlinkName = null;
            // The B names are used for Male and the G names otherwise, the Baby pair for the Baby
            // stage and the Child pair for every other stage.
            if( _stage == JallaRa.BabyInfo.Stage.Baby )
                tempBlinkName = _sex == ClientData.Sex_Type.Male ? ZhaYanBBabyName : ZhaYanGBabyName;
            else
                tempBlinkName = _sex == ClientData.Sex_Type.Male ? ZhaYanBChildName : ZhaYanGChildName;
            imageLoadFinished = false;
            // Loading finishes asynchronously; until LoadAssetFinished runs, blinks write only
            // size and index onto whatever texture the face already shows.
            eyeBlinkAsset = new Common.MainImageAssetItem( Common.ImageAssetHelp.Subfolder_BabyFace, tempBlinkName, true, false );
            eyeBlinkAsset.Load( LoadAssetFinished );
        }

        private void LoadAssetFinished()
        {
            imageLoadFinished = true;
        }

        public void ResetSmr( SkinnedMeshRenderer _smr )
        {
            if( curFaceSmr != _smr )
            {
                curFaceSmr = _smr;
                if( curFaceSmr != null )
                {
                    // The renderer's own material texture is kept as the default face that
                    // ChangeDefaultFace restores.
                    defaultTex = curFaceSmr.sharedMaterial.mainTexture;
                }
            }
        }

        public void SetEmotionData( AnimationState _state, string _animName )
        {
            curAnimName = _animName;
            curAnimState = _state;
            // Emotion data is looked up by sex and animation name; the textures for each name are
            // loaded once and kept in dicEmotion until Destroy.
            if( JallaRa.Network.Utility.CSingleton<ClientData.ClientEmotion>.Singleton.HasBabyEmotion( sexType, _animName ) )
            {
                //表情数据;
                System.Action tempAction = () =>
                {
                    // Ignores a load that completes after SetEmotionData has moved on to another
                    // animation.
                    if( curAnimName != _animName )
                        return;
                    curEmotionData = dicEmotion[_animName];
                    isUseEmotion = true;
                    ChangeCurrentEmotionData();
                    ResetEyeBlink();
                    
                };
                // When the entry already exists and has finished loading, the callback runs here
                // at once so a cached animation shows its emotion again.
                if( !dicEmotion.ContainsKey( _animName ) )
                {
                    // The first request for a name creates the entry and starts its loads; a
                    // repeat request while it is still loading does nothing now, and the callback
                    // from the first request applies the emotion on completion because it checks
                    // the same name.
                    BabyEmotionData tempData = new BabyEmotionData( _animName );
                    dicEmotion.Add( _animName, tempData );
                    tempData.LoadFaceTexture( JallaRa.Network.Utility.CSingleton<ClientData.ClientEmotion>.Singleton.GetBabyEmotion( sexType, _animName ), tempAction );
                }
                else if( dicEmotion[_animName].IsLoadComplete )
                {
                    tempAction();
                }
            }
            else
            {
                // Leaving an emotion animation restores the default face and restarts the blink
                // timer; between two animations without emotions nothing changes.
                if( isUseEmotion )
                {
                    ResetEyeBlink();
                    ChangeDefaultFace();
                    isUseEmotion = false;
                    curEmotionData = null;
                }
            }
        }

        public void Update()
        {
            if( curFaceSmr != null )
            {
                if( isUseEmotion )
                {
                    UpdateEmotion();
                }
                else
                {
                    UpdateEyeBlink();
                }
            }
        }

        private void ChangeDefaultFace()
        {
            // isDefaultFace keeps the block from being rewritten every frame while the default
            // face is already shown; the restore needs the texture captured in ResetSmr.
            if( curFaceSmr != null && defaultTex != null )
            {
                if( !isDefaultFace )
                {
                    curFaceSmr.GetPropertyBlock( mFaceBlocks );
                    mFaceBlocks.SetTexture( StrMainTex, defaultTex );
                    mFaceBlocks.SetFloat( StrSize, 1f );
                    mFaceBlocks.SetFloat( StrIndex, 0 );
                    curFaceSmr.SetPropertyBlock( mFaceBlocks );
                    isDefaultFace = true;
                }
            }
        }

        private void ChangeCurrentEmotionData()
        {
            if( curFaceSmr != null && curEmotionData != null )
            {
                var tempConfigData = curEmotionData.GetEmotionConfigData( 0 );
                // If the first entry starts after frame 0, the default face is shown until
                // UpdateEmotion reaches a configured range.
                if( tempConfigData.f_BeginFrame != 0 )
                {
                    ChangeDefaultFace();
                    return;
                }
                var tex = curEmotionData.GetEmotionTexture( 0 );
                if( tex != null )
                {
                    curFaceSmr.GetPropertyBlock( mFaceBlocks );
                    mFaceBlocks.SetTexture( StrMainTex, tex );
                    if( tempConfigData.f_Dynamic == 1 )
                    {
                        mFaceBlocks.SetFloat( StrSize, 1f );
                    }
                    else
                    {
                        mFaceBlocks.SetFloat( StrSize, 2f );
                    }
                    mFaceBlocks.SetFloat( StrIndex, 0 );
                    curFaceSmr.SetPropertyBlock( mFaceBlocks );
                    isDefaultFace = false;
                }
            }
        }

        private void UpdateEmotion()
        {
            if( curAnimState != null && curEmotionData != null )
            {
                // Example: an animation at 0.5 s gives frame 15. Every entry whose inclusive range
                // contains the frame writes the block, so where ranges overlap the later entry in
                // the list is the one that stays.
                frame = curAnimState.time * AnimSpeed;
                bool matched = false;
                for( int i = 0; i < curEmotionData.EmotionList.Count; i++ )
                {
                    //超出指定帧数用默认脸
                    if( frame < curEmotionData.EmotionList[i].f_BeginFrame || frame > curEmotionData.EmotionList[i].f_EndFrame )
                    {
                        continue;
                    }

                    curFaceSmr.GetPropertyBlock( mFaceBlocks );

                    var tex = curEmotionData.GetEmotionTexture( i );
                    if( tex != null )
                    {
                        mFaceBlocks.SetTexture( StrMainTex, tex );
                    }
                    //uv动画
                    if( curEmotionData.EmotionList[i].f_Dynamic == 1 )
                    {
                        mFaceBlocks.SetFloat( StrSize, 2f );
                        // Cell index = ((frame - begin) % f_FrameRatio) * (f_FrameCount /
                        // f_FrameRatio). Example: begin 10, frame 25, ratio 10, count 4 gives (15
                        // % 10) * 0.4 = 2, so the cell runs through 0 to 3 once every 10 frames.
                        int tempIndex = (int)( ( frame - curEmotionData.EmotionList[i].f_BeginFrame ) % curEmotionData.EmotionList[i].f_FrameRatio * ( curEmotionData.EmotionList[i].f_FrameCount * 1f / curEmotionData.EmotionList[i].f_FrameRatio ) );
                        mFaceBlocks.SetFloat( StrIndex, tempIndex );
                    }
                    else
                    {
                        mFaceBlocks.SetFloat( StrSize, 1f );
                        mFaceBlocks.SetFloat( StrIndex, 0 );
                    }
                    curFaceSmr.SetPropertyBlock( mFaceBlocks );
                    isDefaultFace = false;
                    matched = true;
                }
                // Outside every configured range the face falls back to the default texture.
                if( !matched )
                {
                    ChangeDefaultFace();
                }
            }
        }

        private void UpdateEyeBlink()
        {
            if( isPlayEyeBlink )
            {
                // A blink lasts eyeKeyRatio frames, 5 frames or about 0.17 s at 30 per second,
                // after which the default face returns.
                frame = ( Time.time - lastBlinkTime ) * AnimSpeed;
                if( frame > eyeKeyRatio )
                {
                    isPlayEyeBlink = false;
                    ChangeDefaultFace();
                }
                else
                {
                    // Maps the 5 frames onto 4 cells with factor 0.8: frames 0 to 1.24 give cell
                    // 0, 1.25 to 2.49 cell 1, 2.5 to 3.74 cell 2, and 3.75 up to 5 cell 3. The
                    // block is written only when the cell changes.
                    tempIndex = (int)( frame % eyeKeyRatio * ( maxEyeBlinkCount * 1f / eyeKeyRatio ) );
                    if( tempIndex != nowEyeBlinkIndex )
                    {
                        nowEyeBlinkIndex = tempIndex;

                        curFaceSmr.GetPropertyBlock( mFaceBlocks );

                        if( imageLoadFinished )
                        {
                            if( eyeBlinkAsset.TexObject != null )
                                mFaceBlocks.SetTexture( StrMainTex, eyeBlinkAsset.TexObject );
                            else
                                Debug.LogError( "eyeBlinkAsset.TexObject is Null!!! FullPath :" + eyeBlinkAsset.FullPath + " not find" );
                        }

                        mFaceBlocks.SetFloat( StrSize, 2f );
                        mFaceBlocks.SetFloat( StrIndex, nowEyeBlinkIndex );
                        curFaceSmr.SetPropertyBlock( mFaceBlocks );
                        isDefaultFace = false;
                    }
                }
            }
            else
            {
                // Once the scheduled time has passed, a blink starts now and the next one is
                // scheduled 4 to 8 seconds later.
                if (blinkRandom < Time.time)
                {
                    lastBlinkTime = Time.time;
                    blinkRandom = lastBlinkTime + UnityEngine.Random.Range(4f, 8f);
                    isPlayEyeBlink = true;
                }
            }
        }

        private void ResetEyeBlink()
        {
            isPlayEyeBlink = false;
            nowEyeBlinkIndex = 0;
            // Pushes the next blink 4 to 8 seconds out and stops any blink in progress, so a face
            // that has just changed is not overwritten by a blink straight away.
            blinkRandom = Time.time + UnityEngine.Random.Range(4f, 8f);
        }

        public void Destroy()
        {
            // With the renderer cleared, Update does nothing until ResetSmr supplies one again.
            curFaceSmr = null;
            
            foreach( var item in dicEmotion )
            {
                item.Value.Destroy();
            }
            dicEmotion.Clear();

            if( eyeBlinkAsset != null )
            {
                eyeBlinkAsset.Destroy();
                eyeBlinkAsset = null;
            }

            defaultTex = null;
        }

    }

    //表情数据
    public class BabyEmotionData
    {
        /// <summary>
        /// One image asset per distinct texture name, shared by all entries of this animation that
        /// use that name.
        /// </summary>
        private Dictionary<string, Common.MainImageAssetItem> dicImage = new Dictionary<string, Common.MainImageAssetItem>();
        private int loadCount;
        private System.Action loadFinished = null;

        public bool IsLoadComplete { get; private set; }

        public string AnimName { get; private set; }

        /// <summary>
        /// Config rows for this animation, each giving a texture name, an inclusive frame range and
        /// whether the texture is animated across cells.
        /// </summary>
        public List<Item_t_baby_anim_emotion> EmotionList { get; private set; }

        public BabyEmotionData( string _animName)
        {
            AnimName = _animName;
            IsLoadComplete = false;
        }

        public void LoadFaceTexture( List<Item_t_baby_anim_emotion> _list, System.Action act )
        {
            loadFinished = act;
            EmotionList = _list;
            // With an empty list no load callback runs, so IsLoadComplete stays false and act is
            // never called.
            for( int i = 0; i < EmotionList.Count; i++ )
            {
                if( !dicImage.ContainsKey( EmotionList[i].f_EmotionName ) )
                {
                    Common.MainImageAssetItem tempItem = new Common.MainImageAssetItem( Common.ImageAssetHelp.Subfolder_BabyFace, EmotionList[i].f_EmotionName, true, false );
                    tempItem.Load( LoadFinished );
                    dicImage.Add( EmotionList[i].f_EmotionName, tempItem );
                }
                else
                {
                    LoadFinished();
                }
            }

        }

        /// <summary>
        /// Counts every load callback against the list length; entries sharing a texture name load
        /// once, and each repeat is counted on its own in LoadFaceTexture.
        /// </summary>
        private void LoadFinished()
        {
            loadCount++;
            if( EmotionList.Count == loadCount )
            {
                IsLoadComplete = true;
                if( loadFinished != null )
                    loadFinished();
            }
        }

        public Texture GetEmotionTexture( int index )
        {
            // Returns null past the list's end; otherwise returns the asset's TexObject, which can
            // itself be null, as the blink code also checks.
            if( index < EmotionList.Count && dicImage.ContainsKey( EmotionList[index].f_EmotionName ) )
            {
                return dicImage[EmotionList[index].f_EmotionName].TexObject;
            }
            return null;
        }

        public Item_t_baby_anim_emotion GetEmotionConfigData( int index )
        {
            if( index < EmotionList.Count )
            {
                return EmotionList[index];
            }
            return null;
        }

        /// <summary>
        /// Releases every image asset this animation loaded.
        /// </summary>
        public void Destroy()
        {
            foreach( var item in dicImage )
            {
                item.Value.Destroy();
            }

        }
    }
}
