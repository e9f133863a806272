/*
 * Runs a three-stage gene lottery animation. It fills four gene icons in each of the kaisyo,
 * attribute and job panels, works out a kaisyo total, a mutation flag and a job number, then
 * reveals the panels one after another and finally the character. The input comes either from
 * built-in sample blocks through SetData or from a childbearing response through SetBirthData, and
 * both end by starting the Anime coroutine with the same three results. Awake must run before
 * either entry point, because it builds sampleData through Init and wires the buttons. The return
 * button and Unity's destruction both stop voices and clear prayer voice assets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prirerex;


namespace Game
{
    class GeneLottery : MonoBehaviour
    {
        /// <summary>
        /// Called by OnReturn only after voices are stopped and assets cleared; when left null, the
        /// return button does only that cleanup.
        /// </summary>
        public Action onReturn = null;

        /// <summary>
        /// Set only by SetBirthData. In Anime's final state a non-null value picks the prayer voice
        /// to load and play, so the SetData path finishes silently.
        /// </summary>
        private WebAPIResponse.ExecuteChildbearingData _data;

        /// <summary>
        /// Init reads these 108 values as six consecutive blocks of 18. Each block holds three
        /// groups of six values, four gene values and then two selectors, for the kaisyo, attribute
        /// and job panels in that order.
        /// </summary>
        private int[] sample = new int[] {
                1, 1, 0, 2, 0, 0,
                1, 3, 2, 3, 1, 1,
                1, 2, 2, 2, 0, 0,
                1, 1, 0, 2, 1, 0,
                1, 3, 2, 3, 0, 0,
                1, 2,12, 2, 1, 0,
                0, 1, 2, 2, 1, 1,
                1, 3, 2,13, 1, 1,
               12, 2, 2, 4, 0, 1,
               2, 2,12, 1, 1, 1,
               2,13, 3, 4, 1, 0,
              12, 4, 3, 3, 0, 0,
               0, 1, 1, 0, 0, 1,
               1, 3, 4, 2, 1, 1,
              12, 2, 4,14, 1, 1,
               0, 0,12, 0, 1, 0,
               4, 2, 4, 2, 0, 0,
               4,14, 4, 4, 0, 0
        };
        /// <summary>
        /// One default job number per sample block, used by SetData when jobno is 0. A value of 10
        /// or more counts as a mutation there: for 37, Anime names job 7 and SetCharacter gets 7
        /// and 3.
        /// </summary>
        private int[] samplew = new int[] {
            1,2,7,37,6,6
        };

        /// <summary>
        /// Built by Init; valid indexes are 0 to 5, matching the six entries of samplew.
        /// </summary>
        private List<List<int>> sampleData;

        private void Awake()
        {
            var btn = Util.Find(gameObject, "btn");
            var btn_return = Util.FindAndGetComponent<UIButton>(btn, "btn_return");
            var btn_detail = Util.FindAndGetComponent<UIButton>(btn, "btn_detail");

            var gene = Util.Find(gameObject, "gene");

            var kaisyo_lottery = Util.Find(gene, "kaisyo_lottery");
            var attribute_lottery = Util.Find(gene, "attribute_lottery");
            var job_lottery = Util.Find(gene, "job_lottery");


            var kaisyo_label = Util.Find(kaisyo_lottery, "signboard/job");
            var attribute_label = Util.Find(attribute_lottery, "signboard/attribute");
            var mutation_label = Util.Find(attribute_label, "mutation");
            var job_label = Util.Find(job_lottery, "signboard/kaisyo");

            GeneUtil._EventDelegate.Set(btn_return.onClick, () =>
            {
                OnReturn();
            });
            GeneUtil._EventDelegate.Set(btn_detail.onClick, () =>
            {
                OnDetail();
            });

            btn_detail.isEnabled = false;

            // Must run here so that sampleData exists before any outside SetData call.
            Init();
        }

        private void OnReturn()
        {
            // Calls the Unity handler directly so cleanup happens before the callback; Unity also
            // calls it when this component is destroyed, so the same cleanup can run twice.
            OnDestroy();

            if (onReturn != null)
            {
                onReturn();
            }
        }

        private void OnDetail()
        {
            
        }
        
        private void Init()
        {
            // Block j copies sample[j*18] through sample[j*18+17]; for j = 1 that is indexes 18 to
            // 35.
            sampleData = new List<List<int>>();
            for(int j = 0; j < 6; j++)
            {
                var d = new List<int>();
                for (int i = 0; i < 18; i++)
                {
                    d.Add(sample[j * 18 + i]);
                }
                sampleData.Add( d );
            }
                
        }

        /// <summary>
        /// Shows sample block no, which must be 0 to 5. Trace for no = 0: the block starts
        /// 1,1,0,2,0,0, so the kaisyo slots get 1,1,0,2. The attribute group has selectors 1,1,
        /// which swap its pairs to 2,3,1,3. The job slots get 1,2,2,2, and samplew[0] = 1.
        /// </summary>
        public void SetData(int no, int jobno = 0)
        {
            // In each group a zero selector keeps the pairs in place. For example, d[4] == 0 puts
            // d[0] in slot 1 and d[2] in slot 3; any other value swaps them. d[5] does the same
            // for d[1] and d[3].
            var d = sampleData[no];
        
            var gene = Util.Find(gameObject, "gene");
            var kaisyo_lottery = Util.Find(gene, "kaisyo_lottery");
            var attribute_lottery = Util.Find(gene, "attribute_lottery");
            var job_lottery = Util.Find(gene, "job_lottery");

            // 甲斐性
            var val1 = d[4] == 0 ? d[0] : d[2];
            var val2 = d[5] == 0 ? d[1] : d[3];
            var val3 = d[4] == 0 ? d[2] : d[0];
            var val4 = d[5] == 0 ? d[3] : d[1];
        
            // Adding 16 sets the bit that makes SetGene use the kaisyo icon set; val1 = 1 is
            // passed as 17.
            SetGene(kaisyo_lottery, 1, val1 + 16);
            SetGene(kaisyo_lottery, 2, val2 + 16);
            SetGene(kaisyo_lottery, 3, val3 + 16);            
            SetGene(kaisyo_lottery, 4, val4 + 16);

            var val5 = d[10] == 0 ? d[6] : d[8];
            var val6 = d[11] == 0 ? d[7] : d[9];
            var val7 = d[10] == 0 ? d[8] : d[6];
            var val8 = d[11] == 0 ? d[9] : d[7];

            // Attribute and job values are passed without that bit, so they use the plain icon
            // names.
            SetGene(attribute_lottery, 1, val5);
            SetGene(attribute_lottery, 2, val6);
            SetGene(attribute_lottery, 3, val7);
            SetGene(attribute_lottery, 4, val8);

            var val9 = d[16] == 0 ? d[12] : d[14];
            var val10 = d[17] == 0 ? d[13] : d[15];
            var val11 = d[16] == 0 ? d[14] : d[12];
            var val12 = d[17] == 0 ? d[15] : d[13];

            SetGene(job_lottery, 1, val9);
            SetGene(job_lottery, 2,val10);
            SetGene(job_lottery, 3,val11);
            SetGene(job_lottery, 4,val12);


            // A jobno of 0 means "use the sample default"; any other caller value overrides it,
            // and its tens digit alone decides mutation below.
            if (jobno == 0)
            {
                jobno = samplew[no];
            }

            {
                // 戦士と祈祷師の甲斐性合計
                var kaisyo = val1 % 10 + val2 % 10;
                // 突然変異
                bool mutation = (jobno >= 10);
                
                // For block 0 the kaisyo total is 1 + 1 = 2, and jobno 1 gives no mutation.
                StartCoroutine(Anime(kaisyo, mutation, jobno));
            }
        }
        
        /// <summary>
        /// Builds the same three panels from a server birth result and keeps the data for the voice
        /// at the end. Each select field equal to 2 swaps the warrior and prayer values of that
        /// slot; any other value keeps the warrior value in slot 1 or 2 and the prayer value in
        /// slot 3 or 4.
        /// </summary>
        public void SetBirthData(WebAPIResponse.ExecuteChildbearingData data)
        {
            _data = data;
            
            var gene = Util.Find(gameObject, "gene");
            var kaisyo_lottery = Util.Find(gene, "kaisyo_lottery");
            var attribute_lottery = Util.Find(gene, "attribute_lottery");
            var job_lottery = Util.Find(gene, "job_lottery");
            
            // 甲斐性
            int val1 = data.warrior_slot1;
            int val2 = data.warrior_slot2;
            int val3 = data.prayer_slot1;
            int val4 = data.prayer_slot2;
            // For example, with select_slot1 == 2 the prayer's first kaisyo gene is shown in slot
            // 1 and the warrior's in slot 3.
            if( data.select_slot1 == 2)
            {
                val3 = data.warrior_slot1;
                val1 = data.prayer_slot1;
            }
            if (data.select_slot2 == 2)
            {
                val4 = data.warrior_slot2;
                val2 = data.prayer_slot2;
            }
                
            SetGene(kaisyo_lottery, 1, val1 + 16);
            SetGene(kaisyo_lottery, 2, val2 + 16);
            SetGene(kaisyo_lottery, 3, val3 + 16);            
            SetGene(kaisyo_lottery, 4, val4 + 16);

            // 突然変異
            int val5 = data.warrior_mutation1;
            int val6 = data.warrior_mutation2;
            int val7 = data.prayer_mutation1;
            int val8 = data.prayer_mutation2;
            // Same swap rule for the mutation pair; val5 and val6 feed the mutation check below.
            if( data.select_mutation1 == 2)
            {
                val7 = data.warrior_mutation1;
                val5 = data.prayer_mutation1;
            }
            if (data.select_mutation2 == 2)
            {
                val8 = data.warrior_mutation2;
                val6 = data.prayer_mutation2;
            }

            SetGene(attribute_lottery, 1, val5);
            SetGene(attribute_lottery, 2, val6);
            SetGene(attribute_lottery, 3, val7);
            SetGene(attribute_lottery, 4, val8);

            // 職業
            int val9 = data.warrior_jobgene1;
            int val10 = data.warrior_jobgene2;
            int val11 = data.prayer_groupgene1;
            int val12 = data.prayer_groupgene2;
            // Same swap rule for the job genes; val9 and val10 alone decide the job number.
            if( data.select_jobgene1 == 2)
            {
                val11 = data.warrior_jobgene1;
                val9 = data.prayer_groupgene1;
            }
            if (data.select_jobgene2 == 2)
            {
                val12 = data.warrior_jobgene2;
                val10 = data.prayer_groupgene2;
            }

            SetGene(job_lottery, 1, val9);
            SetGene(job_lottery, 2,val10);
            SetGene(job_lottery, 3,val11);
            SetGene(job_lottery, 4,val12);


            {
                // 戦士と祈祷師の甲斐性合計
                var kaisyo = val1 % 10 + val2 % 10;
                // 突然変異
                bool mutation = (val5 % 10 == val6 % 10) && (val5>0 && val6>0);
                // 職業
                int jobno = 1;
                // Only the ones digit counts, so 12 and 2 give the same job; a gene of 12 with one
                // of 3 gives jn1 = 2, jn2 = 3 and job 3.
                int jn1 = val9 % 10;
                int jn2 = val10 % 10;
                // A 1 in either slot wins over every other pair. Any pair not listed, such as 0
                // and 0, keeps the default of 1.
                if( jn1 == 1 || jn2 == 1)
                {
                    jobno = 1;
                } 
                else if( jn1 == 2 && jn2 == 2)
                {
                    jobno = 2;
                }
                else if( jn1 == 2 && jn2 == 3 || jn1 == 3 && jn2 == 2)
                {
                    jobno = 3;
                }
                else if( jn1 == 3 && jn2 == 3)
                {
                    jobno = 4;
                }
                else if( jn1 == 3 && jn2 == 4 || jn1 == 4 && jn2 == 3)
                {
                    jobno = 5;
                }
                else if( jn1 == 4 && jn2 == 4)
                {
                    jobno = 6;
                }
                else if( jn1 == 2 && jn2 == 4 || jn1 == 4 && jn2 == 2)
                {
                    jobno = 7;
                }
                if( mutation)
                {
                    // Mutation needs both shown mutation genes nonzero with equal ones digits.
                    // With 14 and 4 the flag is true and job 3 becomes 43, so Anime names job 3
                    // and the image uses variant 4.
                    jobno += (val5%10)  * 10;
                }

                StartCoroutine(Anime( kaisyo, mutation, jobno ));
            }
        }

        /// <summary>
        /// Each state waits for the previous one before starting the next: kaisyo panel, attribute
        /// panel, job panel, character fade, then buttons and voice. The loop advances at most one
        /// state per frame.
        /// </summary>
        private IEnumerator Anime(int kaisyo, bool mutation, int jobno)
        {
            // Only the ones digit names the job; the tens digit is the mutation variant used by
            // SetCharacter.
            var job = GameData.getJobName(jobno % 10);

            // Starts from the base image; the job panel's reveal event swaps in the real job
            // image.
            SetCharacter(1);

            float delta = 0f;
            int state = 0;

            var gene = Util.Find(gameObject, "gene");
            var kaisyo_lottery = Util.Find(gene, "kaisyo_lottery");
            var attribute_lottery = Util.Find(gene, "attribute_lottery");
            var job_lottery = Util.Find(gene, "job_lottery");
            
            // All three panels stay hidden until their state activates them, so the reveal order
            // is controlled here.
            kaisyo_lottery.SetActive(false);
            attribute_lottery.SetActive(false);
            job_lottery.SetActive(false);

            var kaisyo_anim = kaisyo_lottery.GetComponent<Animator>();
            var attribute_anim = attribute_lottery.GetComponent<Animator>();
            var job_anim = job_lottery.GetComponent<Animator>();

            var kaisyo_event = kaisyo_lottery.GetComponent<AnimeEvent>();
            var attribute_event = attribute_lottery.GetComponent<AnimeEvent>();
            var job_event = job_lottery.GetComponent<AnimeEvent>();
            
            var kaisyo_label = Util.Find(kaisyo_lottery, "signboard/kaisyo");
            var attribute_label = Util.Find(attribute_lottery, "signboard/attribute");
            var mutation_label = Util.Find(attribute_label, "mutation");
            var job_label = Util.Find(job_lottery, "signboard/job");
            
            kaisyo_label.SetActive(false);
            attribute_label.SetActive(false);
            // The mutation mark sits inside attribute_label, so it appears only together with the
            // attribute result.
            mutation_label.SetActive(mutation);
            job_label.SetActive(false);
            
            var kaisyo_result = Util.FindAndGetComponent<UILabel>(kaisyo_label, "result");
            var attribute_result = Util.FindAndGetComponent<UILabel>(attribute_label, "result");
            var job_result = Util.FindAndGetComponent<UILabel>(job_label, "result");

            kaisyo_result.text = string.Format("甲斐性:{0}枠", kaisyo);
            attribute_result.text = string.Format("突然変異:{0}", mutation ? "あり" : "なし");
            job_result.text = string.Format("職業:{0}", job);
            
            var char_warrior = Util.FindAndGetComponent<UITexture>(gameObject, "char_warrior");
            var char_msg = Util.FindAndGetComponent<TweenAlpha>(gameObject, "char/msg");
            char_msg.gameObject.SetActive(false);

            var btn = Util.Find(gameObject, "btn");
            btn.SetActive(false);

            // Each animator's events drive this: "attribute" shows the panel's result and "end"
            // disables the animator, which the state loop polls. A clip that never sends "end"
            // leaves the loop stuck in its state.
            kaisyo_event.onEvent = (str) =>
            {
                if (str == "attribute")
                {
                    kaisyo_label.SetActive(true);
                }
                else if (str == "end")
                {
                    kaisyo_anim.enabled = false;
                }
            };
            attribute_event.onEvent = (str) =>
            {
                if (str == "attribute")
                {
                    attribute_label.SetActive(true);
                }
                else if (str == "end")
                {
                    attribute_anim.enabled = false;
                }
            };
            job_event.onEvent = (str) =>
            {
                if (str == "attribute")
                {
                    job_label.SetActive(true);
                    SetCharacter(jobno);
                }
                else if (str == "end")
                {
                    job_anim.enabled = false;
                }
            };


            
            while (state < 6)
            {
                switch (state)
                {
                    case 0:
                        kaisyo_lottery.gameObject.SetActive(true);
                        kaisyo_anim.enabled = true;
                        kaisyo_anim.Play("genelottery");
                        
                        state++;
                        break;
                    case 1:
                        // A disabled animator is the only signal that the kaisyo panel finished.
                        if (kaisyo_anim.enabled == false)
                        {
                            attribute_lottery.gameObject.SetActive(true);
                            attribute_anim.enabled = true;
                            attribute_anim.Play("genelottery");

                            state++;
                        }
                        break;
                    case 2:
                        if (attribute_anim.enabled == false)
                        {
                            job_lottery.gameObject.SetActive(true);
                            job_anim.enabled = true;
                            job_anim.Play("genelottery");

                            state++;
                        }
                        break;
                    case 3:
                        if (job_anim.enabled == false)
                        {
                            // The image was painted black by SetCharacter, and this one-second
                            // tween fades it to white to reveal it.
                            var c = Util.AddComponentIfNotExist<TweenColor>(char_warrior.gameObject);
                            c.from = Color.black;
                            c.to = Color.white;
                            c.duration = 1f;
                            c.ResetToBeginning();
                            c.enabled = true;
                            // The tween's finish handler moves state from 4 to 5 through the
                            // captured variable; state 4 does nothing but wait for it.
                            GeneUtil._EventDelegate.Set(c.onFinished, () =>
                            {
                                char_msg.gameObject.SetActive(true);
                                state++;
                            });

                            // Moves to state 4 at once, so the tween setup runs only one time.
                            state++;
                        }
                        break;
                    case 4:
                        break;
                    case 5:
                        // Only SetBirthData sets _data, so only birth results play a prayer voice;
                        // other voices and prayer voice assets are cleared first.
                        if (_data != null)
                        {
                            SoundUtil.StopVoiceAll();
                            GeneAsset.Clear(GeneAsset.HolderType.PRAYERS_VOICE, GeneAsset.HolderType.ALL);

                            // Playback starts inside the load callback, after the voice asset is
                            // available.
                            GeneAsset.PrayerVoiceLoad(_data.master_prayer_id, _data.prayer_evolution_level,
                                () =>
                                {
                                    GeneAsset.PrayerVoicePlay(_data.master_prayer_id, _data.prayer_evolution_level,
                                        1210);
                                });
                        }
                        btn.SetActive(true);
                        // Reaching 6 ends the while loop and the coroutine.
                        state++;
                        break;
                }
                // Yields one frame per pass, so each state check runs once per frame.
                yield return 0;
                delta += Time.deltaTime;
            }
        }

        private void SetCharacter(int type)
        {
            var char_warrior = Util.FindAndGetComponent<UITexture>(gameObject, "char_warrior");

            // The ones digit is the job and the tens digit the variant: 43 gives 3 and 4, and 1
            // gives 1 and 0.
            GeneAsset.GetWarriorImage(char_warrior, type % 10, type / 10);

            // The image starts black so that the fade in Anime can reveal it.
            char_warrior.color = Color.black;
        }

        /// <summary>
        /// Picks the sprite for gene slot num from kind. Bit 16 selects the kaisyo icon set: 28
        /// becomes 12, k = 2, sprite "icon_gene_05_2" with effect. Without the bit, 14 gives
        /// "icon_gene_04" with effect and 3 gives "icon_gene_03" without effect.
        /// </summary>
        private void SetGene(GameObject obj, int num, int kind)
        {
            var sprite = Util.FindAndGetComponent<UISprite>(obj, "gene"+num);

            if ((kind & 16) > 0)
            {
                kind &= 15;
                int k = kind >= 10 ? kind - 10 : kind;
                sprite.spriteName = "icon_gene_05_" + k;
            }
            else
            {
                int k = kind >= 10 ? kind - 10 : kind;
                sprite.spriteName = "icon_gene_0" + k;
            }
            
            var effect = Util.FindAndGetComponent<UISprite>(sprite.gameObject, "effect");
            // Values 10 to 15, measured after the bit is removed, also turn on the slot's effect
            // sprite.
            effect.gameObject.SetActive( kind >= 10 );
        }


        public void OnStart()
        {

        }

        /// <summary>
        /// Also called by OnReturn. It stops every voice and clears prayer voice assets, including
        /// the one loaded at the end of Anime.
        /// </summary>
        void OnDestroy()
        {
            SoundUtil.StopVoiceAll();
            GeneAsset.Clear(GeneAsset.HolderType.PRAYERS_VOICE, GeneAsset.HolderType.ALL);
        }

    }

}
