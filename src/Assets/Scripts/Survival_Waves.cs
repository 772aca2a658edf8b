/*
 * Builds the Mission's table of 40 survival waves when the component starts. Start replaces
 * mission.survivalWaves with a new array and creates every SurvivalWave. It then fills the waves
 * in separate passes: first the enemy count, then four parallel arrays (planeID, transID,
 * planeSpec and ai_strenth), each holding one entry per enemy. The waves fall into tiers of one
 * enemy (waves 0–4), two (5–14), three (15–24) and four (25–39), and the Mission instance holds
 * the result afterwards.
 */
using System;
using UnityEngine;

[Serializable]
public class SurvivalWaves : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before Start runs, because Start dereferences it with no null check and
    /// overwrites its survivalWaves field, discarding any waves it held before.
    /// </summary>
    public Mission mission;

    /// <summary>
    /// Unity calls Start once, before this component's first frame update, so code that reads
    /// mission.survivalWaves earlier sees the Mission's previous contents.
    /// </summary>
    public virtual void Start ()
    {
        int i;
        // The count of 40 appears both here and in the loop bound, and every pass below addresses
        // indices 0 to 39 directly, so a longer table needs all of these changed together.
        mission.survivalWaves = new SurvivalWave[40];
        for (i = 0; i < 40; i++){
            // All 40 slots are filled before any field is set, because the passes below assign
            // fields by index on every wave and expect each slot to already hold an instance.
            mission.survivalWaves[i] = new SurvivalWave();
        }

        // Counts rise by one at waves 5, 15 and 25 and stay at 4 through wave 39. In every one of
        // the 40 waves, the count equals the length of that wave's planeID, transID, planeSpec and
        // ai_strenth arrays. Changing a count here therefore means resizing all four arrays to
        // keep that pairing.
        mission.survivalWaves[0].enemyCount = 1;
        mission.survivalWaves[1].enemyCount = 1;
        mission.survivalWaves[2].enemyCount = 1;
        mission.survivalWaves[3].enemyCount = 1;
        mission.survivalWaves[4].enemyCount = 1;
        mission.survivalWaves[5].enemyCount = 2;
        mission.survivalWaves[6].enemyCount = 2;
        mission.survivalWaves[7].enemyCount = 2;
        mission.survivalWaves[8].enemyCount = 2;
        mission.survivalWaves[9].enemyCount = 2;
        mission.survivalWaves[10].enemyCount = 2;
        mission.survivalWaves[11].enemyCount = 2;
        mission.survivalWaves[12].enemyCount = 2;
        mission.survivalWaves[13].enemyCount = 2;
        mission.survivalWaves[14].enemyCount = 2;
        mission.survivalWaves[15].enemyCount = 3;
        mission.survivalWaves[16].enemyCount = 3;
        mission.survivalWaves[17].enemyCount = 3;
        mission.survivalWaves[18].enemyCount = 3;
        mission.survivalWaves[19].enemyCount = 3;
        mission.survivalWaves[20].enemyCount = 3;
        mission.survivalWaves[21].enemyCount = 3;
        mission.survivalWaves[22].enemyCount = 3;
        mission.survivalWaves[23].enemyCount = 3;
        mission.survivalWaves[24].enemyCount = 3;
        mission.survivalWaves[25].enemyCount = 4;
        mission.survivalWaves[26].enemyCount = 4;
        mission.survivalWaves[27].enemyCount = 4;
        mission.survivalWaves[28].enemyCount = 4;
        mission.survivalWaves[29].enemyCount = 4;
        mission.survivalWaves[30].enemyCount = 4;
        mission.survivalWaves[31].enemyCount = 4;
        mission.survivalWaves[32].enemyCount = 4;
        mission.survivalWaves[33].enemyCount = 4;
        mission.survivalWaves[34].enemyCount = 4;
        mission.survivalWaves[35].enemyCount = 4;
        mission.survivalWaves[36].enemyCount = 4;
        mission.survivalWaves[37].enemyCount = 4;
        mission.survivalWaves[38].enemyCount = 4;
        mission.survivalWaves[39].enemyCount = 4;



        // Every enemy in a wave gets the same planeID. A sized but unfilled array such as new
        // int[1] holds zeros, so this wave and the first wave of each later tier (5, 15, 25 and
        // 35) use 0 for every enemy.
        mission.survivalWaves[0].planeID = new int[1];
        // In the first tier the ID rises by one per wave from 0 to 4, while the two-, three- and
        // four-enemy tiers each run it from 0 to 9 across ten waves.
        mission.survivalWaves[1].planeID = new int[]{1};
        mission.survivalWaves[2].planeID = new int[]{2};
        mission.survivalWaves[3].planeID = new int[]{3};
        mission.survivalWaves[4].planeID = new int[]{4};
        mission.survivalWaves[5].planeID = new int[2];
        mission.survivalWaves[6].planeID = new int[]{1, 1};
        mission.survivalWaves[7].planeID = new int[]{2, 2};
        mission.survivalWaves[8].planeID = new int[]{3, 3};
        mission.survivalWaves[9].planeID = new int[]{4, 4};
        mission.survivalWaves[10].planeID = new int[]{5, 5};
        mission.survivalWaves[11].planeID = new int[]{6, 6};
        mission.survivalWaves[12].planeID = new int[]{7, 7};
        mission.survivalWaves[13].planeID = new int[]{8, 8};
        mission.survivalWaves[14].planeID = new int[]{9, 9};
        mission.survivalWaves[15].planeID = new int[3];
        mission.survivalWaves[16].planeID = new int[]{1, 1, 1};
        mission.survivalWaves[17].planeID = new int[]{2, 2, 2};
        mission.survivalWaves[18].planeID = new int[]{3, 3, 3};
        mission.survivalWaves[19].planeID = new int[]{4, 4, 4};
        mission.survivalWaves[20].planeID = new int[]{5, 5, 5};
        mission.survivalWaves[21].planeID = new int[]{6, 6, 6};
        mission.survivalWaves[22].planeID = new int[]{7, 7, 7};
        mission.survivalWaves[23].planeID = new int[]{8, 8, 8};
        mission.survivalWaves[24].planeID = new int[]{9, 9, 9};
        mission.survivalWaves[25].planeID = new int[4];
        mission.survivalWaves[26].planeID = new int[]{1, 1, 1, 1};
        mission.survivalWaves[27].planeID = new int[]{2, 2, 2, 2};
        mission.survivalWaves[28].planeID = new int[]{3, 3, 3, 3};
        mission.survivalWaves[29].planeID = new int[]{4, 4, 4, 4};
        mission.survivalWaves[30].planeID = new int[]{5, 5, 5, 5};
        mission.survivalWaves[31].planeID = new int[]{6, 6, 6, 6};
        mission.survivalWaves[32].planeID = new int[]{7, 7, 7, 7};
        mission.survivalWaves[33].planeID = new int[]{8, 8, 8, 8};
        mission.survivalWaves[34].planeID = new int[]{9, 9, 9, 9};
        // Waves 35 to 39 repeat the IDs of waves 25 to 29, which are 0 through 4.
        mission.survivalWaves[35].planeID = new int[4];
        mission.survivalWaves[36].planeID = new int[]{1, 1, 1, 1};
        mission.survivalWaves[37].planeID = new int[]{2, 2, 2, 2};
        mission.survivalWaves[38].planeID = new int[]{3, 3, 3, 3};
        mission.survivalWaves[39].planeID = new int[]{4, 4, 4, 4};



        // Unlike planeID, transID can differ within a wave. Here new int[1] again means a single
        // 0; waves 1 to 3 use 1, 2 and 3, and wave 4 is 0 again.
        mission.survivalWaves[0].transID = new int[1];
        mission.survivalWaves[1].transID = new int[]{1};
        mission.survivalWaves[2].transID = new int[]{2};
        mission.survivalWaves[3].transID = new int[]{3};
        mission.survivalWaves[4].transID = new int[1];
        // In waves 5 to 9 the second entry is always the first plus four, as in {1, 5} and {0, 4},
        // so these waves use values 0 to 7. From wave 10 onward, every entry lies in 0 to 3.
        mission.survivalWaves[5].transID = new int[]{1, 5};
        mission.survivalWaves[6].transID = new int[]{2, 6};
        mission.survivalWaves[7].transID = new int[]{3, 7};
        mission.survivalWaves[8].transID = new int[]{0, 4};
        mission.survivalWaves[9].transID = new int[]{1, 5};
        // Waves 10 to 14 pair each value with the one two steps further round the cycle 0–3. For
        // example, {3, 1} is 3 followed by (3 + 2) mod 4.
        mission.survivalWaves[10].transID = new int[]{3, 1};
        mission.survivalWaves[11].transID = new int[]{0, 2};
        mission.survivalWaves[12].transID = new int[]{1, 3};
        mission.survivalWaves[13].transID = new int[]{2, 0};
        mission.survivalWaves[14].transID = new int[]{3, 1};
        // From wave 15 through wave 34, each wave lists consecutive values of the 0–3 cycle,
        // starting one higher than the wave before. Wave 15 starts at 0, 16 at 1, and 17 at 2,
        // wrapping to give {2, 3, 0}.
        mission.survivalWaves[15].transID = new int[]{0, 1, 2};
        mission.survivalWaves[16].transID = new int[]{1, 2, 3};
        mission.survivalWaves[17].transID = new int[]{2, 3, 0};
        mission.survivalWaves[18].transID = new int[]{3, 0, 1};
        mission.survivalWaves[19].transID = new int[]{0, 1, 2};
        mission.survivalWaves[20].transID = new int[]{1, 2, 3};
        mission.survivalWaves[21].transID = new int[]{2, 3, 0};
        mission.survivalWaves[22].transID = new int[]{3, 0, 1};
        mission.survivalWaves[23].transID = new int[]{0, 1, 2};
        mission.survivalWaves[24].transID = new int[]{1, 2, 3};
        mission.survivalWaves[25].transID = new int[]{2, 3, 0, 1};
        mission.survivalWaves[26].transID = new int[]{3, 0, 1, 2};
        mission.survivalWaves[27].transID = new int[]{0, 1, 2, 3};
        mission.survivalWaves[28].transID = new int[]{1, 2, 3, 0};
        mission.survivalWaves[29].transID = new int[]{2, 3, 0, 1};
        mission.survivalWaves[30].transID = new int[]{3, 0, 1, 2};
        mission.survivalWaves[31].transID = new int[]{0, 1, 2, 3};
        mission.survivalWaves[32].transID = new int[]{1, 2, 3, 0};
        mission.survivalWaves[33].transID = new int[]{2, 3, 0, 1};
        mission.survivalWaves[34].transID = new int[]{3, 0, 1, 2};
        // Wave 35 starts at 2, matching wave 33, and the one-step rise then continues through wave
        // 39.
        mission.survivalWaves[35].transID = new int[]{2, 3, 0, 1};
        mission.survivalWaves[36].transID = new int[]{3, 0, 1, 2};
        mission.survivalWaves[37].transID = new int[]{0, 1, 2, 3};
        mission.survivalWaves[38].transID = new int[]{1, 2, 3, 0};
        mission.survivalWaves[39].transID = new int[]{2, 3, 0, 1};



        // As with planeID, every enemy in a wave gets the same planeSpec. In the first tier the
        // value goes 0.1, 0.1, 0.15, 0.2, 0.25.
        mission.survivalWaves[0].planeSpec = new float[]{0.1f};
        mission.survivalWaves[1].planeSpec = new float[]{0.1f};
        mission.survivalWaves[2].planeSpec = new float[]{0.15f};
        mission.survivalWaves[3].planeSpec = new float[]{0.2f};
        mission.survivalWaves[4].planeSpec = new float[]{0.25f};
        // The two-enemy tier restarts lower, dropping from 0.25 at wave 4 to 0.15 here. It then
        // rises mostly in 0.05 steps, repeats 0.35 at waves 9 and 10, and reaches 0.5 at wave 13.
        mission.survivalWaves[5].planeSpec = new float[]{0.15f, 0.15f};
        mission.survivalWaves[6].planeSpec = new float[]{0.2f, 0.2f};
        mission.survivalWaves[7].planeSpec = new float[]{0.25f, 0.25f};
        mission.survivalWaves[8].planeSpec = new float[]{0.3f, 0.3f};
        mission.survivalWaves[9].planeSpec = new float[]{0.35f, 0.35f};
        mission.survivalWaves[10].planeSpec = new float[]{0.35f, 0.35f};
        mission.survivalWaves[11].planeSpec = new float[]{0.4f, 0.4f};
        mission.survivalWaves[12].planeSpec = new float[]{0.45f, 0.45f};
        mission.survivalWaves[13].planeSpec = new float[]{0.5f, 0.5f};
        mission.survivalWaves[14].planeSpec = new float[]{0.5f, 0.5f};
        // The three- and four-enemy tiers both restart at 0.3 and climb 0.05 per wave to 0.5,
        // which no wave exceeds; waves 19 to 24 and 29 to 39 all sit at 0.5.
        mission.survivalWaves[15].planeSpec = new float[]{0.3f, 0.3f, 0.3f};
        mission.survivalWaves[16].planeSpec = new float[]{0.35f, 0.35f, 0.35f};
        mission.survivalWaves[17].planeSpec = new float[]{0.4f, 0.4f, 0.4f};
        mission.survivalWaves[18].planeSpec = new float[]{0.45f, 0.45f, 0.45f};
        mission.survivalWaves[19].planeSpec = new float[]{0.5f, 0.5f, 0.5f};
        mission.survivalWaves[20].planeSpec = new float[]{0.5f, 0.5f, 0.5f};
        mission.survivalWaves[21].planeSpec = new float[]{0.5f, 0.5f, 0.5f};
        mission.survivalWaves[22].planeSpec = new float[]{0.5f, 0.5f, 0.5f};
        mission.survivalWaves[23].planeSpec = new float[]{0.5f, 0.5f, 0.5f};
        mission.survivalWaves[24].planeSpec = new float[]{0.5f, 0.5f, 0.5f};
        mission.survivalWaves[25].planeSpec = new float[]{0.3f, 0.3f, 0.3f, 0.3f};
        mission.survivalWaves[26].planeSpec = new float[]{0.35f, 0.35f, 0.35f, 0.35f};
        mission.survivalWaves[27].planeSpec = new float[]{0.4f, 0.4f, 0.4f, 0.4f};
        mission.survivalWaves[28].planeSpec = new float[]{0.45f, 0.45f, 0.45f, 0.45f};
        mission.survivalWaves[29].planeSpec = new float[]{0.5f, 0.5f, 0.5f, 0.5f};
        mission.survivalWaves[30].planeSpec = new float[]{0.5f, 0.5f, 0.5f, 0.5f};
        mission.survivalWaves[31].planeSpec = new float[]{0.5f, 0.5f, 0.5f, 0.5f};
        mission.survivalWaves[32].planeSpec = new float[]{0.5f, 0.5f, 0.5f, 0.5f};
        mission.survivalWaves[33].planeSpec = new float[]{0.5f, 0.5f, 0.5f, 0.5f};
        mission.survivalWaves[34].planeSpec = new float[]{0.5f, 0.5f, 0.5f, 0.5f};
        mission.survivalWaves[35].planeSpec = new float[]{0.5f, 0.5f, 0.5f, 0.5f};
        mission.survivalWaves[36].planeSpec = new float[]{0.5f, 0.5f, 0.5f, 0.5f};
        mission.survivalWaves[37].planeSpec = new float[]{0.5f, 0.5f, 0.5f, 0.5f};
        mission.survivalWaves[38].planeSpec = new float[]{0.5f, 0.5f, 0.5f, 0.5f};
        mission.survivalWaves[39].planeSpec = new float[]{0.5f, 0.5f, 0.5f, 0.5f};



        // This value never falls from one wave to the next and changes only in blocks: 0.35 for
        // waves 0 to 9, 0.4 for 10 to 14, 0.45 for 15 to 19, and 0.48 from wave 20 to the end.
        mission.survivalWaves[0].ai_strenth = new float[]{0.35f};
        mission.survivalWaves[1].ai_strenth = new float[]{0.35f};
        mission.survivalWaves[2].ai_strenth = new float[]{0.35f};
        mission.survivalWaves[3].ai_strenth = new float[]{0.35f};
        mission.survivalWaves[4].ai_strenth = new float[]{0.35f};
        mission.survivalWaves[5].ai_strenth = new float[]{0.35f, 0.35f};
        mission.survivalWaves[6].ai_strenth = new float[]{0.35f, 0.35f};
        mission.survivalWaves[7].ai_strenth = new float[]{0.35f, 0.35f};
        mission.survivalWaves[8].ai_strenth = new float[]{0.35f, 0.35f};
        mission.survivalWaves[9].ai_strenth = new float[]{0.35f, 0.35f};
        // The step to 0.4 falls inside the two-enemy tier, so these blocks do not line up with the
        // tier boundaries that the other fields follow.
        mission.survivalWaves[10].ai_strenth = new float[]{0.4f, 0.4f};
        mission.survivalWaves[11].ai_strenth = new float[]{0.4f, 0.4f};
        mission.survivalWaves[12].ai_strenth = new float[]{0.4f, 0.4f};
        mission.survivalWaves[13].ai_strenth = new float[]{0.4f, 0.4f};
        mission.survivalWaves[14].ai_strenth = new float[]{0.4f, 0.4f};
        mission.survivalWaves[15].ai_strenth = new float[]{0.45f, 0.45f, 0.45f};
        mission.survivalWaves[16].ai_strenth = new float[]{0.45f, 0.45f, 0.45f};
        mission.survivalWaves[17].ai_strenth = new float[]{0.45f, 0.45f, 0.45f};
        mission.survivalWaves[18].ai_strenth = new float[]{0.45f, 0.45f, 0.45f};
        mission.survivalWaves[19].ai_strenth = new float[]{0.45f, 0.45f, 0.45f};
        // From wave 20 the value stays at 0.48, its highest, and it does not change when the enemy
        // count rises to four at wave 25.
        mission.survivalWaves[20].ai_strenth = new float[]{0.48f, 0.48f, 0.48f};
        mission.survivalWaves[21].ai_strenth = new float[]{0.48f, 0.48f, 0.48f};
        mission.survivalWaves[22].ai_strenth = new float[]{0.48f, 0.48f, 0.48f};
        mission.survivalWaves[23].ai_strenth = new float[]{0.48f, 0.48f, 0.48f};
        mission.survivalWaves[24].ai_strenth = new float[]{0.48f, 0.48f, 0.48f};
        mission.survivalWaves[25].ai_strenth = new float[]{0.48f, 0.48f, 0.48f, 0.48f};
        mission.survivalWaves[26].ai_strenth = new float[]{0.48f, 0.48f, 0.48f, 0.48f};
        mission.survivalWaves[27].ai_strenth = new float[]{0.48f, 0.48f, 0.48f, 0.48f};
        mission.survivalWaves[28].ai_strenth = new float[]{0.48f, 0.48f, 0.48f, 0.48f};
        mission.survivalWaves[29].ai_strenth = new float[]{0.48f, 0.48f, 0.48f, 0.48f};
        mission.survivalWaves[30].ai_strenth = new float[]{0.48f, 0.48f, 0.48f, 0.48f};
        mission.survivalWaves[31].ai_strenth = new float[]{0.48f, 0.48f, 0.48f, 0.48f};
        mission.survivalWaves[32].ai_strenth = new float[]{0.48f, 0.48f, 0.48f, 0.48f};
        mission.survivalWaves[33].ai_strenth = new float[]{0.48f, 0.48f, 0.48f, 0.48f};
        mission.survivalWaves[34].ai_strenth = new float[]{0.48f, 0.48f, 0.48f, 0.48f};
        mission.survivalWaves[35].ai_strenth = new float[]{0.48f, 0.48f, 0.48f, 0.48f};
        mission.survivalWaves[36].ai_strenth = new float[]{0.48f, 0.48f, 0.48f, 0.48f};
        mission.survivalWaves[37].ai_strenth = new float[]{0.48f, 0.48f, 0.48f, 0.48f};
        mission.survivalWaves[38].ai_strenth = new float[]{0.48f, 0.48f, 0.48f, 0.48f};
        mission.survivalWaves[39].ai_strenth = new float[]{0.48f, 0.48f, 0.48f, 0.48f};
    }
    public virtual void Main ()
    {
    }
}
