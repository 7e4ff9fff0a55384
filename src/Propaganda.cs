/// <summary>
/// Holds five emotional weights, empathy, reason, greed, fun and fear, all starting at 0, and
/// combines them component by component. Plus, minus and times each build a new instance from the
/// matching pairs, while sum and mean reduce one profile to a single number.
/// </summary>
public class Propaganda {
    
    public float empathy = 0;
    public float reason = 0;
    public float greed = 0;
    public float fun = 0;
    public float fear = 0;

    public Propaganda() {
        
    }

    public Propaganda(float empathy, float reason, float greed, float fun, float fear) {
        this.empathy = empathy;
        this.reason = reason;
        this.greed = greed;
        this.fun = fun;
        this.fear = fear;

    }

    /// <summary>
    /// Index 0 to 4 follows the field order, the same as the Attributes enum; any other index
    /// throws IndexOutOfRangeException.
    /// </summary>
    public float getByIndex(int idx) {
        var arr = new float[] {empathy, reason, greed, fun, fear};
        return arr[idx];
    }

    public float getSum() {
        return (this.empathy + this.reason + this.greed + this.fun + this.fear);
    }

    public float getMotivation() {
        return getSum() / 5;
    }

    public static Propaganda operator+ (Propaganda p1, Propaganda p2) {
        return new Propaganda(p1.empathy + p2.empathy, p1.reason + p2.reason, p1.greed + p2.greed, p1.fun + p2.fun, p1.fear + p2.fear);
    }

    public static Propaganda operator- (Propaganda p1, Propaganda p2) {
        return new Propaganda(p1.empathy - p2.empathy, p1.reason - p2.reason, p1.greed - p2.greed, p1.fun - p2.fun, p1.fear - p2.fear);
    }

    /// <summary>
    /// Multiplying then summing gives a weighted score, e.g. (1,0,0,0,0) times a profile with
    /// empathy 0.7 sums to 0.7.
    /// </summary>
    public static Propaganda operator* (Propaganda p1, Propaganda p2) {
        return new Propaganda(p1.empathy * p2.empathy, p1.reason * p2.reason, p1.greed * p2.greed, p1.fun * p2.fun, p1.fear * p2.fear);
    }

    public override string ToString() {
        return "{empathy" + empathy + ", reason" + reason + ", greed" + greed + ", fun" + fun + ", fear" + fear + "}";
    }
}
