// Language ids of the watch screens' texts; each value is the id its name carries.
public enum DownTxtType
{
    DTT_10000037 = 10000037,
    DTT_10000381 = 10000381,
    DTT_10000382 = 10000382,
    DTT_10000383 = 10000383,
    DTT_10000384 = 10000384,
    DTT_10000385 = 10000385,
    DTT_10000390 = 10000390,
}
