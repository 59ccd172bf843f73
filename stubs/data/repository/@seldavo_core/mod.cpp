name = "SELDAVO Core";
