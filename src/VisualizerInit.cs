/*
 * Draws a spectrum display out of NGUI sprites cloned from a template child when Start runs.
 * isHorizontal and isVerticalColor pick one of four layouts: a grid, where cells light up to the
 * level, or one bar per band, stretched to the level. The template is then destroyed. Each Update
 * sums 128-bin Blackman spectra from the listener and the listed sources and lifts the higher
 * bins. It smooths the result with a 5% per-frame decay and averages it into bands over the lower
 * V_max_freq share of bins. Each band's level, capped at 1, goes to the matching Vis method.
 */
using UnityEngine;

public class VisualizerInit : MonoBehaviour
{
    /// <summary>
    /// Bins per channel for GetSpectrumData, which needs a power of two.
    /// </summary>
    const int numSamples = 128;

    /// <summary>
    /// Columns and rows. In horizontal mode V_ynum is the band count and V_xnum the cells per band;
    /// in vertical mode the roles swap. Each must stay at most 100, the size of Obj_clone and
    /// Vm_darker.
    /// </summary>
    public int V_xnum = 1;
    public int V_ynum = 10;

    /// <summary>
    /// Endpoints of the colour blend: across cells in grid modes, and by level in line modes.
    /// </summary>
    public Color C_down;
    public Color C_up;

    /// <summary>
    /// Brightness of the outermost bands; the middle band gets full brightness.
    /// </summary>
    public float V_dark;
    /// <summary>
    /// Gain applied to each bin's summed spectrum.
    /// </summary>
    public float V_mnog = 1;
    /// <summary>
    /// Share of the bins used, e.g. 0.75 of 128 gives 96 bins spread across the bands.
    /// </summary>
    public float V_max_freq = 0.75f;

    public bool isVerticalColor;
    public bool isHorizontal;

    /// <summary>
    /// Number of inputs added this frame; the sum is divided by it.
    /// </summary>
    int V_sources_num;
    /// <summary>
    /// Only whether it is null matters: when it isn't, the AudioListener spectrum is read.
    /// </summary>
    public GameObject Obj_aud_list;
    /// <summary>
    /// Each entry needs an AudioSource; only the first element is checked for null.
    /// </summary>
    public GameObject[] Obj_aud_sor = new GameObject[1];

    /// <summary>
    /// Indexed [band, cell] by every layout; line layouts use only cell 0.
    /// </summary>
    GameObject[, ]
                Obj_clone = new GameObject[100, 100];
    GameObject
                Obj_to_clone;
    GameObject
                Obj_frame;

    /// <summary>
    /// Per-band brightness, filled only by the line layouts for recolouring in the Vis line
    /// methods.
    /// </summary>
    float[]
                Vm_darker = new float[100];
    /// <summary>
    /// Per-bin channel sums. Reading the listener replaces these references with the arrays
    /// GetSpectrumData returns, and source spectra are added into those.
    /// </summary>
    float[]
                numberleft = new float[numSamples];
    float[]
                numberright = new float[numSamples];
    /// <summary>
    /// Smoothed level per bin, kept from frame to frame.
    /// </summary>
    float[]
                total = new float[numSamples];

    void
                Start()
    {
        // Clones are parented and anchored to Visualizer_BG, the frame that holds the template.
        Obj_to_clone = transform.FindChild("Visualizer_BG").FindChild("Visualizer_element").gameObject;
        Obj_frame = transform.FindChild("Visualizer_BG").gameObject;
        
        if (isHorizontal)
        {
            if (!isVerticalColor)
            {
                InitHorGrid();
            }
            else
            {
                InitHorLine();
            }
        }
        else
        {
            if (!isVerticalColor)
            {
                InitVertGrid();
            }
            else
            {
                InitVertLine();
            }
        }
        
        // Removed after cloning, so only the generated sprites show.
        Destroy(Obj_to_clone);
    }

    /// <summary>
    /// Linear blend from V_min to V_max by V_n / V_n_max. The loops never reach V_n_max, so e.g.
    /// step 3 of 4 from 0 to 1 gives 0.75.
    /// </summary>
    float
                V_middle(float V_min, float V_max, int V_n, int V_n_max)
    {
        return V_min + (V_max - V_min) * V_n / V_n_max;
    }

    void
                Update()
    {
        // The zeroing matters when only sources feed the sum; reading the listener replaces the
        // arrays anyway.
        V_sources_num = 0;
        for (int i = 0; i < numSamples; i++)
        {
            numberleft[i] = 0;
            numberright[i] = 0;
        }

        if (Obj_aud_list != null)
        {
            V_sources_num++;
            // The listener's two channels start the sum, not scaled by any volume.
            numberleft = AudioListener.GetSpectrumData(numSamples, 0, FFTWindow.Blackman);
            numberright = AudioListener.GetSpectrumData(numSamples, 1, FFTWindow.Blackman);
        }
        
        // Each source's spectrum is weighted by its volume, so a quieter source adds less.
        if (Obj_aud_sor[0] != null)
        {
            for (int i = 0; i < Obj_aud_sor.Length; i++)
            {
                V_sources_num++;
                float[] 
                    V_left = Obj_aud_sor[i].GetComponent<AudioSource>().GetSpectrumData(numSamples, 0, FFTWindow.Blackman);
                float[] 
                    V_right = Obj_aud_sor[i].GetComponent<AudioSource>().GetSpectrumData(numSamples, 1, FFTWindow.Blackman);
                
                for (int j = 0; j < numSamples; j++)
                {
                    numberleft[j] += V_left[j] * Obj_aud_sor[i].GetComponent<AudioSource>().volume;
                    numberright[j] += V_right[j] * Obj_aud_sor[i].GetComponent<AudioSource>().volume;
                }
            }
        }
        
        // With no inputs the sprites keep last frame's state.
        if (V_sources_num != 0)
        {
            for (int i = 0; i < numSamples; i++)
            {
                // Left plus right, times gain, times bin number i+1 to lift the weaker high bins,
                // divided by the input count. E.g. bin 9 with 0.01 and 0.02, gain 1 and one input
                // gives 0.03 × 10 = 0.3.
                float
                            V_sum = V_mnog * (numberleft[i] + numberright[i]) * (i + 1) / V_sources_num;
                // Together the two checks keep the larger of 95% of the old value and the new sum.
                // E.g. old 1.0 with new 0.97 gives 0.97, and with new 0.5 gives 0.95, so peaks
                // fall off smoothly.
                if (total[i] > V_sum)
                    total[i] *= 0.95f;
                if (total[i] < V_sum)
                    total[i] = V_sum;
            }
            
            int
                        V_num = 0;
            
            
            if (isHorizontal)
            {
                V_num = V_ynum;
            }
            else
            {
                V_num = V_xnum;
            }
            
            // Bins per band over the whole bin count, e.g. 96 bins across 10 bands gives 9.6.
            float
                        V_delta = (int)(numSamples * V_max_freq) / (float)V_num;
            
            for (int i = 0; i < V_num; i++)
            {
                int
                            n = 0;
                float
                            V_value_sum = 0;
                
                // With 9.6 per band, band 0 averages bins 0 to 8 and band 1 averages bins 9 to 18.
                for (int j = (int)(V_delta * i); j < (int)(V_delta * (i + 1)); j++)
                {
                    n++;
                    V_value_sum += total[j];
                }

                // A band that gets no bins, when bands outnumber bins, shows 0.
                if (n == 0)
                    V_value_sum = 0;
                else
                    V_value_sum /= n;
                
                // Capped so cells and bars stay inside the frame.
                if (V_value_sum > 1)
                    V_value_sum = 1;
                
                if (isVerticalColor)
                {
                    if (isHorizontal)
                    {
                        VisHorLine(i, V_value_sum);
                    }
                    else
                    {
                        VisVertLine(i, V_value_sum);
                    }
                }
                else
                {
                    if (isHorizontal)
                    {
                        VisHorGrid(i, V_value_sum);
                    }
                    else
                    {
                        VisVertGrid(i, V_value_sum);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lays out V_xnum columns by V_ynum rows inside 1% margins; each cell spans 0.98 divided by
    /// the count, so e.g. 10 columns make cells 0.098 wide starting at 0.01. Colour blends across
    /// the columns, and brightness varies by row, since rows are the bands.
    /// </summary>
    void
                InitHorGrid()
    {
        float
                    V_dew_xnum = 0.98f / V_xnum;
        float
                    V_dew_ynum = 0.98f / V_ynum;

        for (int i = 0; i < V_xnum; i++)
        {
            for (int j = 0; j < V_ynum; j++)
            {
                Vector3
                    V_pos = new Vector3(0, 0, 0);
                GameObject
                    V_Object = Instantiate(Obj_to_clone, V_pos, Quaternion.identity);
                
                V_Object.transform.parent = Obj_frame.transform;
                V_Object.transform.localScale = new Vector3(1, 1, 1);
                
                V_Object.GetComponent<UISprite>().SetAnchor(Obj_frame.transform);
                V_Object.GetComponent<UISprite>().leftAnchor.relative = 0.01f + i * V_dew_xnum;
                V_Object.GetComponent<UISprite>().rightAnchor.relative = 0.01f + (i + 1) * V_dew_xnum;
                V_Object.GetComponent<UISprite>().bottomAnchor.relative = 0.01f + j * V_dew_ynum;
                V_Object.GetComponent<UISprite>().topAnchor.relative = 0.01f + (j + 1) * V_dew_ynum;
                
                float
                    V_clar;
                
                // With several rows, brightness is V_dark at both edges and 1 in the middle. E.g.
                // 5 rows with V_dark 0.4 give 0.4, 0.7, 1, 0.7, 0.4.
                if (V_ynum == 1)
                {
                    V_clar = 1;
                }
                else
                {
                    V_clar = V_dark + (1 - V_dark) * (1 - Mathf.Abs(V_ynum - 1 - j * 2) / (float)(V_ynum - 1));
                }
                V_Object.GetComponent<UISprite>().color = new Vector4(
                    V_middle(C_down.r, C_up.r, i, V_xnum) * V_clar,
                    V_middle(C_down.g, C_up.g, i, V_xnum) * V_clar,
                    V_middle(C_down.b, C_up.b, i, V_xnum) * V_clar,
                    V_middle(C_down.a, C_up.a, i, V_xnum)
                );
                
                // Cells start hidden; the Vis methods set their alpha every frame.
                V_Object.GetComponent<UISprite>().alpha = 0;
                // Stored [row, column], so each row is one band.
                Obj_clone[j, i] = V_Object.gameObject;
            }
        }
    }

    /// <summary>
    /// One sprite per row, coloured C_down times its brightness, which is also kept in Vm_darker.
    /// </summary>
    void
                InitHorLine()
    {
        float
                    V_dew_xnum = 0.98f;
        float
                    V_dew_ynum = 0.98f / V_ynum;

        for (int j = 0; j < V_ynum; j++)
        {
            Vector3
                V_pos = new Vector3(0, 0, 0);
            GameObject
                V_Object = Instantiate(Obj_to_clone, V_pos, Quaternion.identity);
            
            V_Object.transform.parent = Obj_frame.transform;
            V_Object.transform.localScale = new Vector3(1, 1, 1);
            
            V_Object.GetComponent<UISprite>().SetAnchor(Obj_frame.transform);
            // Left and right both sit at 0.01, so each bar starts with no width until VisHorLine
            // stretches it.
            V_Object.GetComponent<UISprite>().leftAnchor.relative = 0.01f + 0 * V_dew_xnum;
            V_Object.GetComponent<UISprite>().rightAnchor.relative = 0.01f + 0 * (V_dew_ynum);
            V_Object.GetComponent<UISprite>().bottomAnchor.relative = 0.01f + j * V_dew_ynum;
            V_Object.GetComponent<UISprite>().topAnchor.relative = 0.01f + (j + 1) * V_dew_ynum;
            
            float
                V_clar;
            if (V_ynum == 1)
            {
                V_clar = 1;
            }
            else
            {
                V_clar = V_dark + (1 - V_dark) * (1 - Mathf.Abs(V_ynum - 1 - j * 2) / (float)(V_ynum - 1));
            }
            V_Object.GetComponent<UISprite>().color = new Vector4(
                C_down.r * V_clar,
                C_down.g * V_clar,
                C_down.b * V_clar,
                C_down.a
            );
            
            V_Object.GetComponent<UISprite>().alpha = 0;
            Obj_clone[j, 0] = V_Object.gameObject;
            Vm_darker[j] = V_clar;
        }
    }

    /// <summary>
    /// The same grid as InitHorGrid, but colour blends up the rows and brightness varies by column,
    /// since columns are the bands here; stored [column, row].
    /// </summary>
    void
                InitVertGrid()
    {
        float
                    V_dew_xnum = 0.98f / V_xnum;
        float
                    V_dew_ynum = 0.98f / V_ynum;

        for (int i = 0; i < V_xnum; i++)
        {
            for (int j = 0; j < V_ynum; j++)
            {
                Vector3
                    V_pos = new Vector3(0, 0, 0);
                GameObject
                    V_Object = Instantiate(Obj_to_clone, V_pos, Quaternion.identity);
                
                V_Object.transform.parent = Obj_frame.transform;
                V_Object.transform.localScale = new Vector3(1, 1, 1);
                
                V_Object.GetComponent<UISprite>().SetAnchor(Obj_frame.transform);
                V_Object.GetComponent<UISprite>().leftAnchor.relative = 0.01f + i * V_dew_xnum;
                V_Object.GetComponent<UISprite>().rightAnchor.relative = 0.01f + (i + 1) * V_dew_xnum;
                V_Object.GetComponent<UISprite>().bottomAnchor.relative = 0.01f + j * V_dew_ynum;
                V_Object.GetComponent<UISprite>().topAnchor.relative = 0.01f + (j + 1) * V_dew_ynum;
                
                float
                    V_clar;
                if (V_xnum == 1)
                {
                    V_clar = 1;
                }
                else
                {
                    V_clar = V_dark + (1 - V_dark) * (1 - Mathf.Abs(V_xnum - 1 - i * 2) / (float)(V_xnum - 1));
                }
                V_Object.GetComponent<UISprite>().color = new Vector4(
                    V_middle(C_down.r, C_up.r, j, V_ynum) * V_clar,
                    V_middle(C_down.g, C_up.g, j, V_ynum) * V_clar,
                    V_middle(C_down.b, C_up.b, j, V_ynum) * V_clar,
                    V_middle(C_down.a, C_up.a, j, V_ynum)
                );
                
                V_Object.GetComponent<UISprite>().alpha = 0;
                Obj_clone[i, j] = V_Object.gameObject;
            }
        }
    }

    /// <summary>
    /// One full-height sprite per column, coloured C_down times its brightness, since a blend at
    /// step 0 is just C_down; VisVertLine then moves its top edge.
    /// </summary>
    void
                InitVertLine()
    {
        float
                    V_dew_xnum = 0.98f / V_xnum;
        float
                    V_dew_ynum = 0.98f;
        
        for (int i = 0; i < V_xnum; i++)
        {
            Vector3
                V_pos = new Vector3(0, 0, 0);
            GameObject
                V_Object = Instantiate(Obj_to_clone, V_pos, Quaternion.identity);
            
            V_Object.transform.parent = Obj_frame.transform;
            V_Object.transform.localScale = new Vector3(1, 1, 1);
            
            V_Object.GetComponent<UISprite>().SetAnchor(Obj_frame.transform);
            V_Object.GetComponent<UISprite>().leftAnchor.relative = 0.01f + i * V_dew_xnum;
            V_Object.GetComponent<UISprite>().rightAnchor.relative = 0.01f + (i + 1) * V_dew_xnum;
            V_Object.GetComponent<UISprite>().bottomAnchor.relative = 0.01f + 0 * V_dew_ynum;
            V_Object.GetComponent<UISprite>().topAnchor.relative = 0.01f + 1 * V_dew_ynum;
            
            float
                V_clar;
            if (V_xnum == 1)
            {
                V_clar = 1;
            }
            else
            {
                V_clar = V_dark + (1 - V_dark) * (1 - Mathf.Abs(V_xnum - 1 - i * 2) / (float)(V_xnum - 1));
            }
            V_Object.GetComponent<UISprite>().color = new Vector4(
                V_middle(C_down.r, C_up.r, 0, V_ynum) * V_clar,
                V_middle(C_down.g, C_up.g, 0, V_ynum) * V_clar,
                V_middle(C_down.b, C_up.b, 0, V_ynum) * V_clar,
                V_middle(C_down.a, C_up.a, 0, V_ynum)
            );
            
            V_Object.GetComponent<UISprite>().alpha = 0;
            Obj_clone[i, 0] = V_Object.gameObject;
            Vm_darker[i] = V_clar;
        }
    }

    /// <summary>
    /// Fills band i's cells from the bottom: cells wholly below the level are opaque, the cell
    /// holding the level gets partial alpha, and the cells above are cleared. E.g. 5 cells at level
    /// 0.5 give 1, 1, 0.5, 0, 0.
    /// </summary>
    void
                VisVertGrid(int i, float V_value_sum)
    {
        bool
                    next = false;
        
        for (int j = 0; j < V_ynum; j++)
        {
            if (next)
            {
                Obj_clone[i, j].GetComponent<UISprite>().alpha = 0;
            }
            else
            {
                if (V_value_sum >= (j + 1) / (float)V_ynum)
                {
                    Obj_clone[i, j].GetComponent<UISprite>().alpha = 1;
                }
                else
                {
                    Obj_clone[i, j].GetComponent<UISprite>().alpha = (V_value_sum - j / (float)V_ynum) * V_ynum;
                    next = true;
                }
            }
        }
    }

    /// <summary>
    /// The same filling as VisVertGrid, along row i's V_xnum cells.
    /// </summary>
    void
                VisHorGrid(int i, float V_value_sum)
    {
        bool
                        next = false;
        
        for (int j = 0; j < V_xnum; j++)
        {
            if (next)
            {
                Obj_clone[i, j].GetComponent<UISprite>().alpha = 0;
            }
            else
            {
                if (V_value_sum >= (j + 1) / (float)V_xnum)
                {
                    Obj_clone[i, j].GetComponent<UISprite>().alpha = 1;
                }
                else
                {
                    Obj_clone[i, j].GetComponent<UISprite>().alpha = (V_value_sum - j / (float)V_xnum) * V_xnum;
                    next = true;
                }
            }
        }
    }

    /// <summary>
    /// Below 0.001 the bar fades by 0.02 alpha a frame, about 50 frames from full, and keeps its
    /// last height while fading. Otherwise it turns opaque, its top edge moves to 0.01 plus 0.98
    /// times the level, and its colour blends from C_down to C_up by the level; e.g. level 0.5
    /// reaches the frame's middle.
    /// </summary>
    void
                VisVertLine(int i, float V_value_sum)
    {
        if (V_value_sum < 0.001f)
        {
            if (Obj_clone[i, 0].GetComponent<UISprite>().alpha > 0)
                Obj_clone[i, 0].GetComponent<UISprite>().alpha -= 0.02f;
            
            // Only the RGB is reset to the base colour; the alpha keeps its faded value.
            Obj_clone[i, 0].GetComponent<UISprite>().color = new Vector4(C_down.r * Vm_darker[i], C_down.g * Vm_darker[i], C_down.b * Vm_darker[i],
                Obj_clone[i, 0].GetComponent<UISprite>().color.a
            );
        }
        else
        {
            Obj_clone[i, 0].GetComponent<UISprite>().alpha = 1;
            Obj_clone[i, 0].GetComponent<UISprite>().topAnchor.relative = 0.01f + 0.98f * V_value_sum;
            Obj_clone[i, 0].GetComponent<UISprite>().color = new Vector4((C_down.r * (1 - V_value_sum) + C_up.r * V_value_sum) * Vm_darker[i],
                (C_down.g * (1 - V_value_sum) + C_up.g * V_value_sum) * Vm_darker[i],
                (C_down.b * (1 - V_value_sum) + C_up.b * V_value_sum) * Vm_darker[i],
                (C_down.a * (1 - V_value_sum) + C_up.a * V_value_sum)
            );
        }
    }

    /// <summary>
    /// Works like VisVertLine, but the level moves the right edge, so bars grow from the left.
    /// </summary>
    void
                VisHorLine(int i, float V_value_sum)
    {
        if (V_value_sum < 0.001f)
        {
            if (Obj_clone[i, 0].GetComponent<UISprite>().alpha > 0)
                Obj_clone[i, 0].GetComponent<UISprite>().alpha -= 0.02f;
            
            Obj_clone[i, 0].GetComponent<UISprite>().color = new Vector4(C_down.r * Vm_darker[i], C_down.g * Vm_darker[i], C_down.b * Vm_darker[i],
                Obj_clone[i, 0].GetComponent<UISprite>().color.a
            );
        }
        else
        {
            Obj_clone[i, 0].GetComponent<UISprite>().alpha = 1;
            Obj_clone[i, 0].GetComponent<UISprite>().rightAnchor.relative = 0.01f + 0.98f * V_value_sum;
            Obj_clone[i, 0].GetComponent<UISprite>().color = new Vector4((C_down.r * (1 - V_value_sum) + C_up.r * V_value_sum) * Vm_darker[i],
                (C_down.g * (1 - V_value_sum) + C_up.g * V_value_sum) * Vm_darker[i],
                (C_down.b * (1 - V_value_sum) + C_up.b * V_value_sum) * Vm_darker[i],
                (C_down.a * (1 - V_value_sum) + C_up.a * V_value_sum)
            );
        }
    }
}
