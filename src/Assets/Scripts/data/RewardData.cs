using UnityEngine;

public struct RewardData {

    /// <summary>
    /// Initializes a new instance of the <see cref="RewardData"/> struct.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="value">Value.</param>
    public RewardData(RewardType type, int value) : this()
    {
        Type = type;
        Value = value;
    }

    /// <summary>
    /// Gets or sets the type.
    /// </summary>
    /// <value>The type.</value>
    public RewardType Type { get; set; }

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    /// <value>The value.</value>
    public int Value { get; set; }
}
