name = "SELDAVO Maps";
