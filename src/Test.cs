/*
 * Offers a static 2D line-segment intersection test and a particle point cloud: SetPoints fills a
 * particle array from positions and colors and raises a flag, and the next Update passes the array
 * to the ParticleSystem fetched in Start and clears the flag, so each new set is uploaded once.
 */
using UnityEngine;

public class Test : MonoBehaviour {

    public Transform trans;

    void Start() { particleSystem = GetComponent<ParticleSystem>(); }
    
    /// <summary>
    /// Rejects by the X and then the Y bounding boxes, then checks that both segment parameters d/f
    /// and e/f lie in 0..1 without dividing; intersection is left untouched on false. Example:
    /// (0,0)-(2,2) against (0,2)-(2,0) gives d=-4, e=-4, f=-8, so the point is (1,1).
    /// </summary>
    public static bool LineIntersection(Vector2 p1, Vector2 p2,Vector2 p3, Vector2 p4, ref Vector2 intersection) {
        float Ax, Bx, Cx, Ay, By, Cy, d, e, f, num;
        float x1lo, x1hi, y1lo, y1hi;
        
        Ax = p2.x - p1.x;
        Bx = p3.x - p4.x;
        
        // X bound box test/
        if(Ax<0){
            x1lo=p2.x;
            x1hi=p1.x;
        } else{
            x1hi=p2.x;
            x1lo=p1.x;
        }
        
        // Bx>0 means p3 lies right of p4, so p4 is the low x end of the second segment.
        if(Bx>0){
            if(x1hi < p4.x || p3.x < x1lo) return false;
        }else{
            if(x1hi < p3.x || p4.x < x1lo) return false;
        }
        
        Ay = p2.y - p1.y;
        By = p3.y - p4.y;
        
        // Y bound box test//
        if(Ay<0){
            y1lo=p2.y;
            y1hi=p1.y;
        } else{
            y1hi=p2.y;
            y1lo=p1.y;
        }
        
        if(By>0){
            if(y1hi < p4.y || p3.y < y1lo) return false;
        }else{
            if(y1hi < p3.y || p4.y < y1lo) return false;
        }
        
        Cx = p1.x - p3.x;
        Cy = p1.y - p3.y;
        d = By*Cx - Bx*Cy;  // alpha numerator//
        f = Ay*Bx - Ax*By;  // both denominator//
        
        // alpha tests//
        if(f>0){
            // When f is negative the allowed range flips to f..0, which still keeps d/f within
            // 0..1.
            if(d<0 || d>f) return false;
        }else{
            if(d>0 || d<f) return false;
        }
        
        e = Ax*Cy - Ay*Cx;  // beta numerator//
        
        // beta tests //
        if(f>0){
            if(e<0 || e>f) return false;
        }else{
            if(e>0 || e<f) return false;
        }
        
        // check if they are parallel
        if(f==0) return false;
        
        // compute intersection coordinates //
        num = d*Ax; // numerator //
        intersection.x = p1.x + num / f;
        
        num = d*Ay;
        intersection.y = p1.y + num / f;
        
        return true;
    }
    
  static bool same_sign(float a, float b){
      return a * b >= 0;
  }

    void Update() {
        if(bPointsUpdated) {
            particleSystem.SetParticles(cloud, cloud.Length);
            bPointsUpdated = false;
        }
        if(Input.GetKeyDown(KeyCode.Space)) {
        }
    }


    ParticleSystem.Particle[] cloud;
    bool bPointsUpdated;
    ParticleSystem particleSystem;
    /// <summary>
    /// colors must have at least as many entries as positions, or the indexing throws.
    /// </summary>
    public void SetPoints(Vector3[] positions, Color[] colors) {
        cloud = new ParticleSystem.Particle[positions.Length];
        for(int i = 0; i < positions.Length; i++) {
            cloud[i].position = positions[i];
            cloud[i].color = colors[i];
            cloud[i].size = 1f;
        }
        bPointsUpdated = true;
    }
}
