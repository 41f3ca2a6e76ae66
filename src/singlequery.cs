// A query waiting in mysqlconnector's queue.
public class singlequery {
}
