#!/usr/bin/env bash
# Installs (when missing) and starts MariaDB and RabbitMQ from Debian's packages, with RabbitMQ's management
# plugin, makes the db_main database and its user, and loads the schema. Run as root; safe to run again.
set -e
cd "$(dirname "$0")"
if ! dpkg -s mariadb-server rabbitmq-server >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server rabbitmq-server
fi
rabbitmq-plugins enable --offline rabbitmq_management
service mariadb start
service rabbitmq-server start
rabbitmqctl await_startup
mysql -e "CREATE DATABASE IF NOT EXISTS db_main;
    CREATE USER IF NOT EXISTS 'trade_interflow'@'%' IDENTIFIED BY 'trade_interflow';
    GRANT ALL ON db_main.* TO 'trade_interflow'@'%';"
mysql db_main < src/Operater/DbModel/schema.sql
# the open platforms' tokens; the stand-ins in stubs/ take any that is not empty
mysql db_main -e "INSERT IGNORE INTO Appset (Id, AlibabaToken, YzToken) VALUES (1, 'local', 'local')"
