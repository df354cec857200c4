using System;
using System.Collections.Generic;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// The pictures the default image questions offer as answers (small PNG drawings: robots, padlocks, doctors).
    /// </summary>
    public static class DefaultImageData
    {
        /// <summary>
        /// Expression-bodied, so every read builds a new array and decodes each string again.
        /// Callers may change the list they get without touching anyone else's copy, but should
        /// keep it if they read it often.
        /// </summary>
        public static IList<byte[]> RobotImages => new[]
        {
            Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAAMklEQVR42mP4jw1Mm7YKiLBKMdBRA0QRLjSAGv4zMAARFjbVNNDeDxoYYACdRCSgvQYAycZ0DeF4sQ4AAAAASUVORK5CYII="),
            Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAAMElEQVR42mP4jw1E9ZwAIqxSDHTUAFGECw2gBrAIAzY2tTTQ3g8aGGAAnUQkoL0GAP/gbaU9z2TdAAAAAElFTkSuQmCC"),
            Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAAMElEQVR42mP4jw1UbIkCIqxSDHTUAFGECw2gBgYwwGRTTwPt/aCBAQbQSUQC2msAAE+qT1X2dNyqAAAAAElFTkSuQmCC"),
        };

        /// <summary>
        /// The array is exposed as IList, so Add and Remove throw NotSupportedException. Replacing
        /// an element by index still works.
        /// </summary>
        public static IList<byte[]> PadlockImages => new[]
        {
            Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAALUlEQVR42mP4TyJgoEhDBQ5AbQ34Reip4dIqDTyI2hrkwGBQaaC9p4nSQCQAAF5lXUcDYkQiAAAAAElFTkSuQmCC"),
            Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAALUlEQVR42mP4TyJgoEhDBQ5AbQ34ReipYdWqLXgQtTXIgcGg0kB7TxOlgUgAAJyOei+pKljCAAAAAElFTkSuQmCC"),
            Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAALUlEQVR42mP4TyJgoEhDBQ5AbQ34ReipYUuUDR5EbQ1yYDCoNNDe00RpIBIAAJxUQ0PlAJjRAAAAAElFTkSuQmCC"),
        };

        /// <summary>
        /// Each group holds three entries in a fixed order, so an index picks the same picture on
        /// every read.
        /// </summary>
        public static IList<byte[]> DoctorImages => new[]
        {
            Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAAMElEQVR42mP4TyJgoJqGDycWEKsBqBQZUVsDmmpMPfR3EgmhZNN0Ao5wiYxqIFIDACusmGaXGXATAAAAAElFTkSuQmCC"),
            Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAAMElEQVR42mP4TyJgoJqGDycWEKsBqBQZUVsDmmpMPfR3EgmhZLOqAo5wiYxqIFIDAGAyj6amSv2IAAAAAElFTkSuQmCC"),
            Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAAMElEQVR42mP4TyJgoJqGDycWEKsBqBQZUVsDmmpMPfR3EgmhNC1gARzhEhnVQKQGAEgcmGZuD6E5AAAAAElFTkSuQmCC"),
        };
    }
}
