/*
 * Flashes a set of renderers toward an end color and back when hit by a damaging move. Renderers
 * whose material has _Color are collected with their starting colors in Start, and
 * RegisterTransforms adds more after pruning destroyed ones. SetColor(float) blends start to end
 * by a 0–1 factor, which OnHitBy drives up, then down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OnHitFlash : MonoComponent {

    public float time = 0.15f;
    public Color end;

    List<Renderer> renderers = new List<Renderer>();
    Dictionary<Renderer, Color> start = new Dictionary<Renderer, Color>();

    void Start() {

        Renderer[] rends = GetComponentsInChildren<Renderer>();
        foreach (Renderer rend in rends) if (rend.material.HasProperty("_Color")) renderers.Add(rend);

        foreach (Renderer rend in renderers) start[rend] = rend.material.color;
    }

    public void RegisterTransforms(List<Transform> transforms) {
        ClearNulls();
        foreach (Transform t in transforms) {
            Renderer[] rends = t.GetComponentsInChildren<Renderer>();
            foreach (Renderer rend in rends) {
                if (rend.material.HasProperty("_Color")) {
                    renderers.Add(rend);
                    start[rend] = rend.material.color;
                }
            }
        }
    }

    void ClearNulls() {
        for(int i = 0; i < renderers.Count; i++) {
            if(renderers[i] == null) {
                // Stepping i back keeps the next element from being skipped after removal.
                renderers.RemoveAt(i--);
            }
        }
    }

    public IEnumerator OnHitBy(Move move) {
        // Zero-damage moves produce no flash.
        if(Mathf.Approximately(move.damage,0)) yield break;
        float i;
        // i gains deltaTime/time per frame, so each half lasts about time seconds; 0.15 at 0.01
        // per frame is about 15 frames.
        for (i = 0; i < 1; i += Time.deltaTime / time) {
            SetColor(Mathfx.Hermite(i));
            yield return 0;
        }
        for (i = 0; i < 1; i += Time.deltaTime / time) {
            SetColor(Mathfx.Hermite(1 - i));
            yield return 0;
        }
        // Ends exactly on the start colors, whatever the last step reached.
        SetColor(0);
    }

    public void SetColor(float i) {
        foreach (Renderer rend in renderers) if (rend) rend.material.color = Color.Lerp(start[rend], end, i);
    }

    public void SetColor(Color color) {
        foreach (Renderer rend in renderers) if (rend) rend.material.color = color;
    }

}
